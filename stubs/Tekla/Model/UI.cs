// Stand-in for the host's Open API (Tekla.Structures.Model.UI): the objects selected in the model view.
using System.Linq;

namespace Tekla.Structures.Model.UI
{
    public class ModelObjectSelector
    {
        /// <summary>
        /// The objects marked selected="true" in model.xml, in file order.
        /// </summary>
        public ModelObjectEnumerator GetSelectedObjects()
        {
            return new ModelObjectEnumerator(ModelStore.Objects.Where(o => Xml.B(o.Element, "selected")));
        }
    }
}
