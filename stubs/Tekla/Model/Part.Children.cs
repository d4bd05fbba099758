// Stand-in for the host's Open API (Tekla.Structures.Model): a part's bolt groups and reinforcement.
using System.Linq;

namespace Tekla.Structures.Model
{
    public partial class Part
    {
        #region Methods
        /// <summary>The bolt groups that bolt this part.</summary>
        public ModelObjectEnumerator GetBolts()
        {
            return new ModelObjectEnumerator(ModelStore.Objects.OfType<BoltGroup>().Where(b => b.Bolts(Identifier.ID)));
        }

        /// <summary>The reinforcement whose father is this part.</summary>
        public ModelObjectEnumerator GetReinforcements()
        {
            return new ModelObjectEnumerator(ModelStore.Objects.OfType<Reinforcement>().Where(r => r.FatherId == Identifier.ID));
        }
        #endregion
    }
}
