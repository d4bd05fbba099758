// Stand-in for the host's Open API (Tekla.Structures.Catalogs): the profile and material catalogues of model.xml's <Catalog>, and profile name conversion.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Tekla.Structures.Model;

namespace Tekla.Structures.Catalogs
{
    #region Materials

    public class CatalogHandler
    {
        /// <summary>
        /// The &lt;Material name type/&gt; entries (type STEEL, CONCRETE, TIMBER or MISC).
        /// </summary>
        public MaterialItemEnumerator GetMaterialItems()
        {
            return new MaterialItemEnumerator((ModelStore.Catalog?.Elements("Material") ?? Enumerable.Empty<XElement>()).Select(m => new MaterialItem
            {
                MaterialName = Xml.S(m, "name"),
                Type = (MaterialItem.MaterialItemTypeEnum)Enum.Parse(typeof(MaterialItem.MaterialItemTypeEnum), "MATERIAL_" + Xml.S(m, "type", "MISC"))
            }));
        }
    }

    public class MaterialItem
    {
        public enum MaterialItemTypeEnum
        {
            MATERIAL_STEEL,
            MATERIAL_CONCRETE,
            MATERIAL_TIMBER,
            MATERIAL_MISC
        }

        public string MaterialName { get; set; }
        public MaterialItemTypeEnum Type { get; set; }
    }

    public class MaterialItemEnumerator : ItemEnumerator<MaterialItem>
    {
        internal MaterialItemEnumerator(IEnumerable<MaterialItem> items) : base(items)
        {
        }
    }

    #endregion

    #region Profiles

    public class ProfileItem
    {
        public enum ProfileItemTypeEnum
        {
            PROFILE_UNKNOWN,
            PROFILE_I,
            PROFILE_L,
            PROFILE_Z,
            PROFILE_U,
            PROFILE_PL,
            PROFILE_D,
            PROFILE_PD,
            PROFILE_P,
            PROFILE_C,
            PROFILE_T
        }

        public ProfileItemTypeEnum ProfileItemType { get; set; }

        /// <summary>
        /// The profile's dimensions by symbol (h, b, s, t, r1, ...).
        /// </summary>
        public List<ProfileItemParameter> aProfileItemParameters { get; set; } = new List<ProfileItemParameter>();
    }

    public class ProfileItemParameter
    {
        public string Symbol { get; set; }
        public double Value { get; set; }
    }

    /// <summary>
    /// A profile of the library: a &lt;Profile name type .../&gt; entry whose type is a
    /// ProfileItemTypeEnum name without PROFILE_, with an optional imperial name, and whose other
    /// attributes are its parameters.
    /// </summary>
    public class LibraryProfileItem : ProfileItem
    {
        public string ProfileName { get; set; }

        /// <summary>
        /// Reads the named profile; false when the library has no such profile (a parametric one).
        /// </summary>
        public bool Select(string profileName)
        {
            XElement profile = ModelStore.Catalog?.Elements("Profile").FirstOrDefault(p => Xml.S(p, "name") == profileName);
            if (profile == null)
            {
                return false;
            }
            ProfileName = profileName;
            ProfileItemType = (ProfileItemTypeEnum)Enum.Parse(typeof(ProfileItemTypeEnum), "PROFILE_" + Xml.S(profile, "type", "UNKNOWN"));
            aProfileItemParameters = profile.Attributes().Where(a => a.Name != "name" && a.Name != "type" && a.Name != "imperial")
                .Select(a => new ProfileItemParameter { Symbol = a.Name.LocalName, Value = double.Parse(a.Value, CultureInfo.InvariantCulture) }).ToList();
            return true;
        }
    }

    #endregion

    #region Conversion

    public static class ProfileConversion
    {
        /// <summary>
        /// The profile name in the model's units: with XS_IMPERIAL true, the millimetre numbers of a
        /// parametric name become inches to the nearest 1/16 with an inch mark (PL12.7*254 gives
        /// PL1/2"*10") and a library profile takes its imperial name when it has one; metric
        /// models keep the name.
        /// </summary>
        public static bool ConvertToCurrentUnits(string profileName, ref string converted)
        {
            bool imperial = false;
            TeklaStructuresSettings.GetAdvancedOption("XS_IMPERIAL", ref imperial);
            XElement profile = ModelStore.Catalog?.Elements("Profile").FirstOrDefault(p => Xml.S(p, "name") == profileName);
            if (!imperial || profile != null)
            {
                converted = imperial ? Xml.S(profile, "imperial", profileName) : profileName;
                return true;
            }
            converted = Regex.Replace(profileName, @"\d+(\.\d+)?", m =>
            {
                int sixteenths = (int)Math.Round(double.Parse(m.Value, CultureInfo.InvariantCulture) / 25.4 * 16);
                int inches = sixteenths / 16;
                int numerator = sixteenths % 16;
                int denominator = 16;
                while (numerator > 0 && numerator % 2 == 0)
                {
                    numerator /= 2;
                    denominator /= 2;
                }
                string fraction = numerator == 0 ? string.Empty : numerator + "/" + denominator;
                return (inches > 0 ? inches + (fraction.Length > 0 ? " " : string.Empty) : fraction.Length > 0 ? string.Empty : "0") + fraction + "\"";
            });
            return true;
        }
    }

    #endregion
}
