// Stand-in for the review viewer's shared library: captions, units of measurement and a value pair.
namespace AC.Shared.StruCad
{
    public static class StruCadSystemStrings
    {
        /// <summary>
        /// Caption of the review file type in file dialogs.
        /// </summary>
        public static readonly string StruWalkerFileCaption = "BIM-Review file";
    }

    public enum UnitsOfMeasurement
    {
        Metric,
        Imperial
    }

    /// <summary>
    /// Two values held together.
    /// </summary>
    public class Pair<T1, T2>
    {
        public Pair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        public T1 First { get; private set; }

        public T2 Second { get; private set; }
    }
}
