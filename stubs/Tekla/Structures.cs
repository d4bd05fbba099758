// Stand-in for the host's Open API (Tekla.Structures): identifiers, advanced options, host actions and the list enumerator the API's enumerators share.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Tekla.Structures.Model;

namespace Tekla.Structures
{
    /// <summary>
    /// The id of a model object; two identifiers are equal when their ids are.
    /// </summary>
    public class Identifier
    {
        public int ID { get; set; }

        public Identifier(int id)
        {
            ID = id;
        }

        public override bool Equals(object obj)
        {
            return obj is Identifier && ((Identifier)obj).ID == ID;
        }

        public override int GetHashCode()
        {
            return ID;
        }
    }

    /// <summary>
    /// Advanced options: the &lt;Options&gt; of the open model's model.xml.
    /// </summary>
    public static class TeklaStructuresSettings
    {
        public static bool GetAdvancedOption(string name, ref string value)
        {
            XElement option = ModelStore.Document?.Root.Element("Options")?.Elements("Option").FirstOrDefault(o => Xml.S(o, "name") == name);
            if (option == null)
            {
                return false;
            }
            value = Xml.S(option, "value");
            return true;
        }

        /// <summary>
        /// TRUE or 1 (any case) is true, anything else false.
        /// </summary>
        public static bool GetAdvancedOption(string name, ref bool value)
        {
            string text = null;
            if (!GetAdvancedOption(name, ref text))
            {
                return false;
            }
            value = text.Trim().Equals("TRUE", StringComparison.OrdinalIgnoreCase) || text.Trim() == "1";
            return true;
        }
    }

    /// <summary>
    /// Walks a fixed list; the base of the API's enumerators.
    /// </summary>
    public class ItemEnumerator<T> : IEnumerator, IEnumerable where T : class
    {
        private readonly List<T> mItems;
        private int mIndex = -1;

        internal ItemEnumerator(IEnumerable<T> items)
        {
            mItems = items.ToList();
        }

        public virtual T Current
        {
            get { return mIndex >= 0 && mIndex < mItems.Count ? mItems[mIndex] : null; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public virtual bool MoveNext()
        {
            return ++mIndex < mItems.Count;
        }

        public void Reset()
        {
            mIndex = -1;
        }

        public int GetSize()
        {
            return mItems.Count;
        }

        public IEnumerator GetEnumerator()
        {
            return this;
        }
    }
}

namespace Tekla.Structures.ModelInternal
{
    public static class Operation
    {
        /// <summary>
        /// Runs a host action. The only one called, FullNumbering, changes nothing here: the
        /// positions in model.xml are the numbered ones.
        /// </summary>
        public static void dotStartAction(string actionName, string parameters)
        {
        }
    }
}

namespace Tekla.Structures.Datatype
{
    /// <summary>
    /// Keeps the namespace the callers import; they use none of its types.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}

namespace Tekla.Structures.Filtering
{
    /// <summary>
    /// Keeps the namespace the callers import; they use none of its types.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}

namespace Tekla.Structures.Model.Catalogs
{
    /// <summary>
    /// Keeps the namespace the callers import; they use none of its types.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
