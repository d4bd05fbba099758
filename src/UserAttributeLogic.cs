/*
 * Copies attribute values between Tekla parts and assemblies and the entities and assemblies of a
 * StruWalkerModel, and writes status table rows onto Tekla user properties. An instance holds two
 * tables that map a Tekla key to a (display name, data type) pair. The user attribute table is
 * filled by the constructor with the fixed SM_ keys plus camber, and can be extended from an XML
 * file in the model folder. The report property table is filled only from a second XML file.
 * ApplyUserAttributes and ApplyReportProperties read each Tekla object's values in three typed
 * batches and set them on the StruWalker side under a definition found or created by display name,
 * and ExtractUserAttributes copies user attribute values back the other way. The static
 * SetStrumisRoleAttributes methods copy DataRow columns onto Tekla user properties through two
 * fixed column-to-key maps, so they need no instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AC.Applications.StruWalker.Controls;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Model;

namespace BIMReview {
    /// <summary>
    /// The instance state is the two definition tables below. Everything else in the class is
    /// static: key constants, key groupings, the column maps and the row-copying methods. An
    /// instance built by the constructor can apply and extract the built-in keys at once, and file
    /// entries take part only after the matching Load method has run.
    /// </summary>
    public class UserAttributeLogic {
        /// <summary>
        /// Dates go both ways as a count of seconds from this point. Reading adds the stored
        /// seconds to it, so 86400 gives a value one day later. Writing subtracts it and takes
        /// TotalSeconds. Built with the three-argument constructor, it has an unspecified
        /// DateTimeKind.
        /// </summary>
        public static readonly DateTime UnixEpochTime = new DateTime(1970, 1, 1);
        /// <summary>
        /// These SM_ strings are the Tekla user property names. They are the keys looked up in the
        /// Hashtables that the Get...UserProperties calls fill, and the first argument of every
        /// SetUserProperty call in this class.
        /// </summary>
        public static readonly string StrumisDateReleased = "SM_DATE_RELEASED";
        public static readonly string StrumisDateFabricated = "SM_DATE_FABRICATED";
        public static readonly string StrumisDatePainted = "SM_DATE_PAINTED";
        public static readonly string StrumisDateShipped = "SM_DATE_SHIPPED";
        public static readonly string StrumisDateDeliveredToSite = "SM_DATE_DEL_TO_SITE";
        public static readonly string StrumisDateCompleted = "SM_DATE_COMPLETED";
        public static readonly string StrumisDateErected = "SM_DATE_ERECTED";
        public static readonly string StrumisAssemblyFabricatedBy = "SM_ASS_FAB_BY";
        public static readonly string StrumisOnSite = "SM_ON_SITE";
        public static readonly string StrumisAssemblyInvoiced = "SM_ASS_INVOICED";
        public static readonly string StrumisAssemblyCurrentProductionProcess = "SM_ASS_CURPRODPRO";
        public static readonly string StrumisAssemblyOnHold = "SM_ASS_ON_HOLD";
        public static readonly string StrumisAssemblyVariationOrder = "SM_ASS_VARIAION_ORDER";
        public static readonly string StrumisDateCut = "SM_DATE_CUT";
        public static readonly string StrumisPartFabricatedBy = "SM_PART_FAB_BY";
        public static readonly string StrumisPartInvoiced = "SM_PART_INVOICED";
        public static readonly string StrumisPartCurrentProductionProcess = "SM_PART_CURPRODPRO";
        public static readonly string StrumisPartOnHold = "SM_PART_ON_HOLD";
        public static readonly string StrumisPartVariationOrder = "SM_PART_VARIAION_ORDER";
        public static readonly string StrumisQsCategory = "SM_QS_CATEGORY";
        public static readonly string StrumisQsUnit = "SM_QS_UNIT";
        public static readonly string StrumisCobieCategory = "SM_COBIE_CAT";
        public static readonly string StrumisCEMarkingConsequence = "SM_CE_MARK_CON_CL";
        public static readonly string StrumisCEMarkEx = "SM_CE_MARK_EX_CL";
        public static readonly string StrumisFabricatorCECertificate = "SM_FAB_CEC_NUM";
        public static readonly string StrumisPurchaseOrderNumber = "SM_PO_NUMBER";
        public static readonly string StrumisSupplierName = "SM_SUPPLIER_NAME";
        public static readonly string StrumisCuttingPlan = "SM_CUTTING_PLAN";
        public static readonly string StrumisDateReceived = "SM_DATE_RECEIVED";
        public static readonly string StrumisCovered = "SM_COVERED";
        public static readonly string StrumisInventoryStatus = "SM_INV_STATUS";
        public static readonly string StrumisAssemblyCurrentLocation = "SM_ASS_CURRENT_LOC";
        public static readonly string StrumisPartCurrentLocation = "SM_PART_CURRENT_LOC";
        public static readonly string StrumisHeatReference = "SM_HEAT_REF";
        public static readonly string StrumisCEMarked = "SM_CE_MARKED";
        public static readonly string StrumisReceivedIntoInventory = "SM_RECEIVED_INV";
        public static readonly string StrumisCountryOfOrigin = "SM_COUNTRY_ORIGIN";
        public static readonly string StrumisInventorySerialNumber = "SM_INV_ST_NUMBER";
        public static readonly string StrumisAssemblyDrawingStatus = "SM_ASS_BR_DWG_STAT";
        public static readonly string StrumisPartDrawingStatus = "SM_PART_BR_DWG_STAT";

        /// <summary>
        /// Checked only when an integer definition getter has to create a new definition. A key in
        /// this set then gets a bool-typed definition instead of an int one. All six keys are
        /// declared "Integer" in AddStruMISRoleAttributes, so for them the integer-batch branch
        /// stores value != 0, and 2 becomes true.
        /// </summary>
        public static HashSet<string> BooleanUserAttributeKeys = new HashSet<string> { StrumisPartInvoiced, StrumisPartOnHold, StrumisCovered, StrumisOnSite, StrumisAssemblyInvoiced, StrumisAssemblyOnHold };

        /// <summary>
        /// Holds the same nine keys that AddStruMISRoleAttributes declares as "Date". Those keys go
        /// through the date getters. The integer getters test this set too, which matters only for
        /// an entry with one of these keys that is declared "Integer", for example a report
        /// property loaded from file under such a key.
        /// </summary>
        public static HashSet<string> DateUserAttributeKeys = new HashSet<string> { StrumisDateCut, StrumisDateReceived, StrumisDateReleased, StrumisDateDeliveredToSite, StrumisDatePainted, StrumisDateShipped, StrumisDateErected, StrumisDateCompleted, StrumisDateFabricated };

        /// <summary>
        /// Maps assembly-level keys to the same display texts used as Item1 in
        /// mUserAttributeDefinitions. Because StruWalker definitions are found by display name, a
        /// text listed here names the same definition the apply and extract methods use.
        /// </summary>
        public static readonly Dictionary<string, string> AssemblyAttributeKeys = new Dictionary<string, string>
                                                                      {
                                                                          {StrumisAssemblyFabricatedBy,"Fabricated By"},
                                                                          {StrumisOnSite,"On Site"},
                                                                          {StrumisAssemblyInvoiced,"Invoiced"},
                                                                          {StrumisAssemblyCurrentProductionProcess,"Current Production Process"},
                                                                          {StrumisAssemblyOnHold,"On Hold"},
                                                                          {StrumisDateReleased,"Date Released"},
                                                                          {StrumisDateFabricated,"Date Fabricated"},
                                                                          {StrumisDatePainted,"Date Painted"},
                                                                          {StrumisDateShipped,"Date Shipped"},
                                                                          {StrumisDateDeliveredToSite,"Date Delivered to Site"},
                                                                          {StrumisDateCompleted,"Date Completed"},
                                                                          {StrumisDateErected,"Date Erected"},
                                                                          {StrumisCobieCategory,"COBie Category"},
                                                                          {StrumisCEMarkingConsequence,"CE Marking Consequence Class"},
                                                                          {StrumisCEMarkEx,"CE Marking EX Class"},
                                                                          {StrumisFabricatorCECertificate,"Fabricator CE Certificate Number"},
                                                                          {StrumisAssemblyCurrentLocation,"Current Location"},
                                                                          {StrumisAssemblyVariationOrder,"Variation Order"},
                                                                          {StrumisAssemblyDrawingStatus,"BIMReview Drawing Status"}
                                                                      };

        /// <summary>
        /// The part-level counterpart of AssemblyAttributeKeys. Several display texts, such as
        /// "Fabricated By", "Invoiced" and "Current Location", also appear there under the assembly
        /// key.
        /// </summary>
        public static readonly Dictionary<string, string> PartAttributeKeys = new Dictionary<string, string>
                                                                      {
                                                                          {StrumisPartFabricatedBy,"Fabricated By"},
                                                                          {StrumisPartInvoiced,"Invoiced"},
                                                                          {StrumisPartCurrentProductionProcess,"Current Production Process"},
                                                                          {StrumisPartOnHold,"On Hold"},
                                                                          {StrumisDateReceived, "Date Received"},
                                                                          {StrumisDateCut,"Date Cut"},
                                                                          {StrumisQsCategory,"QS Category"},
                                                                          {StrumisQsUnit,"QS Unit"},
                                                                          {StrumisPurchaseOrderNumber, "Purchase Order Number"},
                                                                          {StrumisSupplierName, "Supplier Name"},
                                                                          {StrumisCuttingPlan, "Cutting Plan"},
                                                                          {StrumisCovered, "Covered"},
                                                                          {StrumisInventoryStatus, "Inventory Status"},
                                                                          {StrumisPartCurrentLocation, "Current Location"},
                                                                          {StrumisHeatReference, "Heat Reference"},
                                                                          {StrumisCEMarked, "CE Marked Material"},
                                                                          {StrumisReceivedIntoInventory, "Received into Inventory"},
                                                                          {StrumisCountryOfOrigin, "Country of Origin"},
                                                                          {StrumisInventorySerialNumber, "Inventory Serial Tracking Number"},
                                                                          {StrumisPartVariationOrder, "Variation Order"},
                                                                          {StrumisPartDrawingStatus,"BIMReview Drawing Status"}
                                                                      };

        /// <summary>
        /// Mixes part and assembly keys, so display texts repeat across entries. Dictionary keys
        /// must be unique, but values need not be, so "Fabricated By" appears once for each of the
        /// two fabricated-by keys.
        /// </summary>
        public static readonly Dictionary<string, string> ProgressAttributeKeys = new Dictionary<string, string> {
                {StrumisPartFabricatedBy,"Fabricated By"},
                {StrumisPartInvoiced,"Invoiced"},
                {StrumisPartCurrentProductionProcess,"Current Production Process"},
                {StrumisPartOnHold,"On Hold"},
                {StrumisDateCut,"Date Cut"},
                {StrumisDateReleased,"Date Released"},
                {StrumisDateFabricated,"Date Fabricated"},
                {StrumisDateCompleted,"Date Completed"},
                {StrumisAssemblyFabricatedBy,"Fabricated By"},
                {StrumisOnSite,"On Site"},
                {StrumisAssemblyInvoiced,"Invoiced"},
                {StrumisAssemblyCurrentProductionProcess,"Current Production Process"},
                {StrumisAssemblyOnHold,"On Hold"}
                                                                      };

        /// <summary>
        /// Groups the category and CE marking keys. The QS keys appear here as well as in
        /// PartAttributeKeys, so this grouping is not limited to assembly-only keys.
        /// </summary>
        public static readonly Dictionary<string, string> AssemblyCategoriesAttributeKeys = new Dictionary<string, string>
                                                                                  {
                                                                                      {StrumisQsCategory,"QS Category"},
                                                                                      {StrumisQsUnit,"QS Unit"},
                                                                                      {StrumisCobieCategory,"COBie Category"},
                                                                                      {StrumisCEMarkingConsequence,"CE Marking Consequence Class"},
                                                                                      {StrumisCEMarkEx,"CE Marking EX Class"},
                                                                                      {StrumisFabricatorCECertificate,"Fabricator CE Certificate Number"}
                                                                                  };

        /// <summary>
        /// Holds both the part and assembly keys for current location and variation order, each
        /// pair with the same display text.
        /// </summary>
        public static readonly Dictionary<string, string> PurchasingAttributeKeys = new Dictionary<string, string> {
                                                                                      {StrumisDateReceived, "Date Received"},
                                                                                      {StrumisPurchaseOrderNumber, "Purchase Order Number"},
                                                                                      {StrumisSupplierName, "Supplier Name"},
                                                                                      {StrumisCuttingPlan, "Cutting Plan"},
                                                                                      {StrumisCovered, "Covered"},
                                                                                      {StrumisInventoryStatus, "Inventory Status"},
                                                                                      {StrumisPartCurrentLocation, "Current Location"},
                                                                                      {StrumisHeatReference, "Heat Reference"},
                                                                                      {StrumisCEMarked, "CE Marked Material"},
                                                                                      {StrumisReceivedIntoInventory, "Received into Inventory"},
                                                                                      {StrumisCountryOfOrigin, "Country of Origin"},
                                                                                      {StrumisInventorySerialNumber, "Inventory Serial Tracking Number"},
                                                                                      {StrumisPartVariationOrder, "Variation Order"},
                                                                                      {StrumisAssemblyCurrentLocation, "Current Location"},
                                                                                      {StrumisAssemblyVariationOrder, "Variation Order"},
                                                                                  };

        /// <summary>
        /// Both entries share one display text, so any lookup by display name resolves both keys to
        /// a single definition.
        /// </summary>
        public static readonly Dictionary<string, string> DocumentManagementAttributeKeys = new Dictionary<string, string>
                                                                                  {
                                                                                      {StrumisPartDrawingStatus,"BIMReview Drawing Status"},
                                                                                      {StrumisAssemblyDrawingStatus,"BIMReview Drawing Status"}
                                                                                  };

        /// <summary>
        /// Column names expected in the status DataRow. Only the names that appear as keys in the
        /// two maps below are read by SetStrumisRoleAttributes.
        /// </summary>
        public static readonly string StrumisStatusContractMarkItemInstanceID = "ContractMarkItemInstanceID";
        public static readonly string StrumisStatusContractMarkItemID = "ContractMarkItemID";
        public static readonly string StrumisStatusContractListingID = "ContractListingID";
        public static readonly string StrumisStatusDateCut = "DateCut";
        public static readonly string StrumisStatusFabricatedBy = "FabricatedBy";
        public static readonly string StrumisStatusPaintFinish = "PaintFinish";
        public static readonly string StrumisStatusOnHold = "OnHold";
        public static readonly string StrumisStatusCurrentProcess = "CurrentProcess";
        public static readonly string StrumisStatusCurrentLocation = "CurrentLocation";
        public static readonly string StrumisStatusQSCategory = "QSCategory";
        public static readonly string StrumisStatusQSUnit = "QSUnit";
        public static readonly string StrumisStatusCovered = "Covered";
        public static readonly string StrumisStatusCuttingPlan = "CuttingPlan";
        public static readonly string StrumisStatusPurchaseOrder = "PurchaseOrder";
        public static readonly string StrumisStatusSupplier = "Supplier";
        public static readonly string StrumisStatusReceived = "Received";
        public static readonly string StrumisStatusDateReceived = "DateReceived";
        public static readonly string StrumisStatusInventoryStatus = "InventoryStatus";
        public static readonly string StrumisStatusHeatReference = "HeatReference";
        public static readonly string StrumisStatusCountryOfOrigin = "CountryOfOrigin";
        public static readonly string StrumisStatusSerialTrack = "SerialTrack";
        public static readonly string StrumisStatusDocumentDrawingStatus = "DocumentDrawingStatus";
        public static readonly string StrumisStatusPhase = "Phase";
        public static readonly string StrumisStatusLot = "Lot";
        public static readonly string StrumisStatusCompanyName = "CompanyName";
        public static readonly string StrumisStatusContractDateReleased = "DateReleased";
        public static readonly string StrumisStatusDateCompleted = "DateCompleted";
        public static readonly string StrumisStatusDateFabricated = "DateFabricated";
        public static readonly string StrumisStatusOnSite = "OnSite";
        public static readonly string StrumisStatusFabricatorCECertificateNumber = "FabricatorCECertificateNumber";
        public static readonly string StrumisStatusDateDeliveredToSite = "DateDeliveredToSite";
        public static readonly string StrumisStatusCEMark = "CEMark";
        public static readonly string StrumisStatusInvoiced = "Invoiced";
        public static readonly string StrumisStatusCertificateNumber = "CertificateNumber";
        public static readonly string StrumisStatusDocumentNumber = "DocumentNumber";

        /// <summary>
        /// Maps a status column name to the part user property key it is written to.
        /// SetStrumisRoleAttributes reads every column named here, so the row's table must contain
        /// all of them: indexing a DataRow by a column name it lacks throws ArgumentException. The
        /// value type written depends on the column's DataType, not on the target key.
        /// </summary>
        private static readonly Dictionary<string, string> StrumisStatusStatusRolePartAttributeMap = new Dictionary<string, string>()
                                                                                               {
                                                                                                  {StrumisStatusDateCut,StrumisDateCut},
                                                                                                  {StrumisStatusFabricatedBy, StrumisPartFabricatedBy},
                                                                                                  {StrumisStatusOnHold, StrumisPartOnHold},
                                                                                                  {StrumisStatusCurrentProcess, StrumisPartCurrentProductionProcess},
                                                                                                  {StrumisStatusCurrentLocation, StrumisPartCurrentLocation},
                                                                                                  {StrumisStatusQSCategory, StrumisQsCategory},
                                                                                                  {StrumisStatusQSUnit, StrumisQsUnit},
                                                                                                  {StrumisStatusCovered, StrumisCovered},
                                                                                                  {StrumisStatusPurchaseOrder, StrumisPurchaseOrderNumber},
                                                                                                  {StrumisStatusSupplier, StrumisSupplierName},
                                                                                                  {StrumisStatusCuttingPlan, StrumisCuttingPlan},
                                                                                                  {StrumisStatusReceived, StrumisReceivedIntoInventory},
                                                                                                  {StrumisStatusDateReceived, StrumisDateReceived},
                                                                                                  {StrumisStatusInventoryStatus, StrumisInventoryStatus},
                                                                                                  {StrumisStatusHeatReference, StrumisHeatReference},
                                                                                                  {StrumisStatusCountryOfOrigin, StrumisCountryOfOrigin},
                                                                                                  {StrumisStatusSerialTrack, StrumisInventorySerialNumber},
                                                                                                  {StrumisStatusDocumentDrawingStatus, StrumisPartDrawingStatus},
                                                                                                  {StrumisStatusCEMark, StrumisCEMarkEx},
                                                                                                  {StrumisStatusInvoiced, StrumisPartInvoiced},
                                                                                                  {StrumisStatusCertificateNumber, StrumisFabricatorCECertificate},
                                                                                                  {StrumisStatusDocumentNumber, StrumisPartVariationOrder}
                                                                                               };

        /// <summary>
        /// The assembly counterpart of the part map. It reuses some column names, such as
        /// FabricatedBy, CurrentProcess, CurrentLocation, OnHold and DocumentDrawingStatus, but
        /// sends them to the assembly-level keys.
        /// </summary>
        private static readonly Dictionary<string, string> StrumisStatusStatusRoleAssemblyAttributeMap = new Dictionary<string, string>()
                                                                                                {
                                                                                                    {StrumisStatusContractDateReleased,StrumisDateReleased},
                                                                                                    {StrumisStatusDateCompleted, StrumisDateCompleted},
                                                                                                    {StrumisStatusDateFabricated, StrumisDateFabricated},
                                                                                                    {StrumisStatusFabricatedBy, StrumisAssemblyFabricatedBy},
                                                                                                    {StrumisStatusOnSite, StrumisOnSite},
                                                                                                    {StrumisStatusCurrentProcess, StrumisAssemblyCurrentProductionProcess},
                                                                                                    {StrumisStatusCurrentLocation, StrumisAssemblyCurrentLocation},
                                                                                                    {StrumisStatusOnHold, StrumisAssemblyOnHold},
                                                                                                    {StrumisStatusDocumentDrawingStatus, StrumisAssemblyDrawingStatus},
                                                                                                    {StrumisStatusDateDeliveredToSite, StrumisDateDeliveredToSite},
                                                                                                    {StrumisStatusFabricatorCECertificateNumber, StrumisFabricatorCECertificate}
                                                                                                };

        /// <summary>
        /// Maps a Tekla report property name to its (display name, data type) pair. It stays empty
        /// until LoadExportPropertiesFromFile adds entries, so ApplyReportProperties sets nothing
        /// before that.
        /// </summary>
        private Dictionary<string, Tuple<string, string>> mReportPropertyDefinitions = new Dictionary<string, Tuple<string, string>>();
        /// <summary>
        /// Maps a Tekla user property key to its (display name, data type) pair. The display name
        /// decides which StruWalker definition is used, and the data type decides which switch
        /// branch handles the value.
        /// </summary>
        private Dictionary<string, Tuple<string, string>> mUserAttributeDefinitions = new Dictionary<string, Tuple<string, string>>();

        /// <summary>
        /// The role attributes are added first and camber last. Dictionary.Add throws
        /// ArgumentException on a repeated key, so the camber key must differ from every SM_ key
        /// for construction to succeed.
        /// </summary>
        public UserAttributeLogic() {
            AddStruMISRoleAttributes();
            mUserAttributeDefinitions.Add(TeklaAttributes.CamberUserPropertyKey, Tuple.Create("Camber", string.Empty));
        }

        /// <summary>
        /// Returns the field itself, not a copy, so entries a caller adds or removes here change
        /// what the apply and extract methods iterate.
        /// </summary>
        public Dictionary<string, Tuple<string, string>> UserAttributes {
            get {
                return mUserAttributeDefinitions;
            }
        }

        /// <summary>
        /// Also returns the live field. Report properties added here are read by the next
        /// ApplyReportProperties call.
        /// </summary>
        public Dictionary<string, Tuple<string, string>> ReportProperties {
            get {
                return mReportPropertyDefinitions;
            }
        }

        /// <summary>
        /// "Date" and "Integer" select their own switch branches. An empty data type falls to the
        /// default label, which shares the "Text" branch, so those keys are stored as strings. Each
        /// key is added once, and the display texts repeat only between the part and assembly
        /// variants of the same attribute.
        /// </summary>
        private void AddStruMISRoleAttributes() {
            mUserAttributeDefinitions.Add(StrumisDateReleased, Tuple.Create("Date Released", "Date"));
            mUserAttributeDefinitions.Add(StrumisDateCompleted, Tuple.Create("Date Completed", "Date"));
            mUserAttributeDefinitions.Add(StrumisDateFabricated, Tuple.Create("Date Fabricated", "Date"));
            mUserAttributeDefinitions.Add(StrumisDatePainted, Tuple.Create("Date Painted", "Date"));
            mUserAttributeDefinitions.Add(StrumisDateShipped, Tuple.Create("Date Shipped", "Date"));
            mUserAttributeDefinitions.Add(StrumisDateDeliveredToSite, Tuple.Create("Date Delivered to Site", "Date"));
            mUserAttributeDefinitions.Add(StrumisDateErected, Tuple.Create("Date Erected", "Date"));
            mUserAttributeDefinitions.Add(StrumisAssemblyFabricatedBy, Tuple.Create("Fabricated By", string.Empty));
            // "Integer" together with membership in BooleanUserAttributeKeys gives On Site a bool
            // definition when one is first created.
            mUserAttributeDefinitions.Add(StrumisOnSite, Tuple.Create("On Site", "Integer"));
            mUserAttributeDefinitions.Add(StrumisAssemblyInvoiced, Tuple.Create("Invoiced", "Integer"));
            mUserAttributeDefinitions.Add(StrumisAssemblyCurrentProductionProcess, Tuple.Create("Current Production Process", string.Empty));
            mUserAttributeDefinitions.Add(StrumisAssemblyOnHold, Tuple.Create("On Hold", "Integer"));
            mUserAttributeDefinitions.Add(StrumisAssemblyVariationOrder, Tuple.Create("Variation Order", string.Empty));
            mUserAttributeDefinitions.Add(StrumisDateCut, Tuple.Create("Date Cut", "Date"));
            mUserAttributeDefinitions.Add(StrumisPartFabricatedBy, Tuple.Create("Fabricated By", string.Empty));
            mUserAttributeDefinitions.Add(StrumisPartInvoiced, Tuple.Create("Invoiced", "Integer"));
            mUserAttributeDefinitions.Add(StrumisPartCurrentProductionProcess, Tuple.Create("Current Production Process", string.Empty));
            mUserAttributeDefinitions.Add(StrumisPartOnHold, Tuple.Create("On Hold", "Integer"));
            mUserAttributeDefinitions.Add(StrumisPartVariationOrder, Tuple.Create("Variation Order", string.Empty));
            mUserAttributeDefinitions.Add(StrumisQsCategory, Tuple.Create("QS Category", string.Empty));
            mUserAttributeDefinitions.Add(StrumisQsUnit, Tuple.Create("QS Unit", string.Empty));
            mUserAttributeDefinitions.Add(StrumisCobieCategory, Tuple.Create("COBie Category", string.Empty));
            mUserAttributeDefinitions.Add(StrumisCEMarkingConsequence, Tuple.Create("CE Marking Consequence Class", string.Empty));
            mUserAttributeDefinitions.Add(StrumisCEMarkEx, Tuple.Create("CE Marking EX Class", string.Empty));
            mUserAttributeDefinitions.Add(StrumisFabricatorCECertificate, Tuple.Create("Fabricator CE Certificate Number", string.Empty));
            mUserAttributeDefinitions.Add(StrumisPurchaseOrderNumber, Tuple.Create("Purchase Order Number", string.Empty));
            mUserAttributeDefinitions.Add(StrumisSupplierName, Tuple.Create("Supplier Name", string.Empty));
            mUserAttributeDefinitions.Add(StrumisCuttingPlan, Tuple.Create("Cutting Plan", string.Empty));
            mUserAttributeDefinitions.Add(StrumisDateReceived, Tuple.Create("Date Received", "Date"));
            mUserAttributeDefinitions.Add(StrumisCovered, Tuple.Create("Covered", "Integer"));
            mUserAttributeDefinitions.Add(StrumisInventoryStatus, Tuple.Create("Inventory Status", string.Empty));
            mUserAttributeDefinitions.Add(StrumisAssemblyCurrentLocation, Tuple.Create("Current Location", string.Empty));
            mUserAttributeDefinitions.Add(StrumisPartCurrentLocation, Tuple.Create("Current Location", string.Empty));
            mUserAttributeDefinitions.Add(StrumisHeatReference, Tuple.Create("Heat Reference", string.Empty));
            mUserAttributeDefinitions.Add(StrumisCEMarked, Tuple.Create("CE Marked Material", string.Empty));
            // Declared "Integer" but absent from BooleanUserAttributeKeys, so its new definition
            // is int-typed and an integer value of 1 is stored as 1, not true.
            mUserAttributeDefinitions.Add(StrumisReceivedIntoInventory, Tuple.Create("Received into Inventory", "Integer"));
            mUserAttributeDefinitions.Add(StrumisCountryOfOrigin, Tuple.Create("Country of Origin", string.Empty));
            mUserAttributeDefinitions.Add(StrumisInventorySerialNumber, Tuple.Create("Inventory Serial Tracking Number", string.Empty));
            mUserAttributeDefinitions.Add(StrumisAssemblyDrawingStatus, Tuple.Create("BIMReview Drawing Status", string.Empty));
            mUserAttributeDefinitions.Add(StrumisPartDrawingStatus, Tuple.Create("BIMReview Drawing Status", string.Empty));
        }

        /// <summary>
        /// Reads BIMReviewExportAttributes.xml from the given folder into a new dictionary on each
        /// call. A missing file gives an empty dictionary, not an error, and malformed XML makes
        /// XElement.Load throw.
        /// </summary>
        public static Dictionary<string, Tuple<string, string>> LoadBIMReviewExportAttributesFile(string teklaModelFolder) {
            var userAttributes = new Dictionary<string, Tuple<string, string>>();
            string userAttributesFile = Path.Combine(teklaModelFolder, "BIMReviewExportAttributes.xml");
            if (File.Exists(userAttributesFile)) {
                var xmlAttributes = XElement.Load(userAttributesFile);
                string dataType = string.Empty;
                Tuple<string, string> attribTuple;
                // Only direct children of the root element named "Attribute" are read. Deeper
                // elements and other element names are ignored.
                foreach (var xml in xmlAttributes.Elements("Attribute")) {
                    // DataType is optional. When it is absent, the empty string later falls to the
                    // default switch label and the entry is handled as text.
                    dataType = xml.Attribute("DataType") != null ? xml.Attribute("DataType").Value : string.Empty;
                    // DisplayName and Key are required. If either is missing, Attribute returns
                    // null and reading .Value throws NullReferenceException.
                    attribTuple = Tuple.Create(xml.Attribute("DisplayName").Value, dataType);
                    // A Key repeated within the file makes Add throw ArgumentException, which ends
                    // the load. File entries are checked against built-in keys only later, in
                    // LoadExportAttributesFromFile.
                    userAttributes.Add(xml.Attribute("Key").Value, attribTuple);
                }
            }
            return userAttributes;
        }

        /// <summary>
        /// Reads BIMReviewExportReportProperties.xml with the same element and attribute layout and
        /// the same behaviour on a missing file, missing attributes or repeated keys.
        /// </summary>
        public static Dictionary<string, Tuple<string, string>> LoadBIMReviewExportPropertiesFile(string teklaModelFolder) {
            var reportProperties = new Dictionary<string, Tuple<string, string>>();
            string reportPropertiesFile = Path.Combine(teklaModelFolder, "BIMReviewExportReportProperties.xml");
            if (File.Exists(reportPropertiesFile)) {
                var xmlProperties = XElement.Load(reportPropertiesFile);
                string dataType = string.Empty;
                Tuple<string, string> attribTuple;
                foreach (var xml in xmlProperties.Elements("Attribute")) {
                    dataType = xml.Attribute("DataType") != null ? xml.Attribute("DataType").Value : string.Empty;
                    attribTuple = Tuple.Create(xml.Attribute("DisplayName").Value, dataType);
                    reportProperties.Add(xml.Attribute("Key").Value, attribTuple);
                }
            }
            return reportProperties;
        }

        /// <summary>
        /// Merges file entries into the user attribute table, with existing keys winning. A file
        /// entry that reuses a built-in SM_ key cannot change that key's display name or data type.
        /// Calling this again with the same file adds nothing new.
        /// </summary>
        public void LoadExportAttributesFromFile(string teklaModelFolder) {
            var customAttributes = LoadBIMReviewExportAttributesFile(teklaModelFolder);
            foreach (var attribute in customAttributes) {
                if (!mUserAttributeDefinitions.ContainsKey(attribute.Key)) {
                    mUserAttributeDefinitions.Add(attribute.Key, attribute.Value);
                }
            }
        }

        /// <summary>
        /// Merges the properties file in the same first-wins way. This is the only way report
        /// properties reach the instance table.
        /// </summary>
        public void LoadExportPropertiesFromFile(string teklaModelFolder) {
            var exportProperties = LoadBIMReviewExportPropertiesFile(teklaModelFolder);
            foreach (var reportProperty in exportProperties) {
                if (!mReportPropertyDefinitions.ContainsKey(reportProperty.Key)) {
                    mReportPropertyDefinitions.Add(reportProperty.Key, reportProperty.Value);
                }
            }
        }

        /// <summary>
        /// Reads every loaded report property from the Tekla object and sets each value found on
        /// the StruWalker entity. Report definitions use the display name itself as their key, with
        /// no "EUA" prefix, so ExtractUserAttributes never writes them back.
        /// </summary>
        public void ApplyReportProperties(ModelObject teklaObject, Entity struwalkerEntity, StruWalkerModel struwalkerModel) {
            // All names go to Tekla in one list per type, instead of one call per property.
            var reportKeys = new ArrayList(mReportPropertyDefinitions.Keys);

            var textResult = new Hashtable();
            // Each batch call returns a success flag. A value is used only when its batch
            // succeeded and the batch's Hashtable contains the key, so a failed batch is skipped
            // and the next one in the branch's order is tried.
            var getTextSuccess = teklaObject.GetStringReportProperties(reportKeys, ref textResult);

            var doubleResult = new Hashtable();
            var getDoubleSuccess = teklaObject.GetDoubleReportProperties(reportKeys, ref doubleResult);

            var integerResult = new Hashtable();
            var getIntegerSuccess = teklaObject.GetIntegerReportProperties(reportKeys, ref integerResult);

            AttributeDefinition attributeDefinition = null;
            // The definition is fetched or created before the code checks whether any batch has a
            // value. A property with no value still leaves its definition in the model.
            foreach (var reportProperty in mReportPropertyDefinitions) {
                // The match is exact and case-sensitive. A data type such as "integer" or "Bool"
                // reaches the default label and is handled as text.
                switch (reportProperty.Value.Item2) {
                case "Text":
                default:
                    // Text entries try the batches in the order text, double, integer, and turn
                    // any number they find into a string.
                    attributeDefinition = GetStringAttributeDefinition(struwalkerModel, reportProperty);
                    if (getTextSuccess && textResult.ContainsKey(reportProperty.Key)) {
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, textResult[reportProperty.Key].ToString());
                    } else if (getDoubleSuccess && doubleResult.ContainsKey(reportProperty.Key)) {
                        double result = (double) doubleResult[reportProperty.Key];
                        // Uses three fixed decimals and the current culture's separator, so 2.5
                        // becomes "2.500" and 0.25 becomes "0.250".
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, result.ToString("#0.000"));
                    } else if (getIntegerSuccess && integerResult.ContainsKey(reportProperty.Key)) {
                        int result = (int) integerResult[reportProperty.Key];
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, result.ToString());
                    }
                    break;
                case "Integer":
                    // Integer entries try the text batch first and parse it. Only the
                    // integer-batch branch below checks whether the definition is bool. The text
                    // and double branches set an int whatever the definition's type.
                    attributeDefinition = GetIntegerAttributeDefinition(struwalkerModel, reportProperty);
                    if (getTextSuccess && textResult.ContainsKey(reportProperty.Key)) {
                        int result;
                        // NumberStyles.Any with the invariant culture accepts a thousands
                        // separator and a zero fraction, so "1,234" gives 1234 and "12.0" gives
                        // 12. "12.5" does not parse.
                        if (!int.TryParse(textResult[reportProperty.Key].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out result)) {
                            // Moves straight to the next property. The definition made above
                            // stays, but this entity gets no value for it.
                            continue;
                        }
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, result);
                    } else if (getDoubleSuccess && doubleResult.ContainsKey(reportProperty.Key)) {
                        double result = (double) doubleResult[reportProperty.Key];
                        // The cast truncates toward zero, so 3.9 becomes 3 and -3.9 becomes -3.
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, (int) result);
                    } else if (getIntegerSuccess && integerResult.ContainsKey(reportProperty.Key)) {
                        // A bool definition stores whether the value is nonzero, so 0 is false and
                        // any other number is true.
                        if (attributeDefinition.DataType == typeof(bool)) {
                            struwalkerEntity.SetAttribute(attributeDefinition.Key, (int) integerResult[reportProperty.Key] != 0);
                        } else {
                            struwalkerEntity.SetAttribute(attributeDefinition.Key, (int) integerResult[reportProperty.Key]);
                        }
                    }
                    break;
                case "Decimal":
                    // Decimal entries prefer the double batch, then the integer batch, then parsed
                    // text, and always store a float.
                    attributeDefinition = GetDoubleAttributeDefinition(struwalkerModel, reportProperty);
                    if (getDoubleSuccess && doubleResult.ContainsKey(reportProperty.Key)) {
                        // Narrowing to float keeps about seven significant digits, so large or
                        // finely fractional doubles are rounded.
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, Convert.ToSingle((double) doubleResult[reportProperty.Key]));
                    } else if (getIntegerSuccess && integerResult.ContainsKey(reportProperty.Key)) {
                        int result = (int) integerResult[reportProperty.Key];
                        // An int above 16777216 may not survive: 16777217 becomes 16777216.
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, Convert.ToSingle(result));
                    } else if (getTextSuccess && textResult.ContainsKey(reportProperty.Key)) {
                        float result;
                        // The invariant culture reads a period as the decimal point, so "1,234.5"
                        // gives 1234.5. Text that does not parse skips the property without
                        // setting a value.
                        if (!float.TryParse(textResult[reportProperty.Key].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out result)) {
                            continue;
                        }
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, result);
                    }
                    break;
                // A date is read as seconds since UnixEpochTime, from the integer batch first and
                // then the double batch. If neither batch has the key, nothing is set. The text
                // batch is never consulted for dates.
                case "Date":
                    attributeDefinition = GetDateAttributeDefinition(struwalkerModel, reportProperty);
                    if (getIntegerSuccess && integerResult.ContainsKey(reportProperty.Key)) {
                        int result = (int) integerResult[reportProperty.Key];
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, UnixEpochTime.AddSeconds(result));
                    } else if (getDoubleSuccess && doubleResult.ContainsKey(reportProperty.Key)) {
                        double result = (double) doubleResult[reportProperty.Key];
                        // The double is cast to int before AddSeconds, so 90.7 seconds gives the
                        // same date as 90.
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, UnixEpochTime.AddSeconds((int) result));
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Applies the same branch rules as the ModelObject overload, but reads from a Tekla
        /// assembly and writes to a StruWalker assembly. Any change to the conversion rules has to
        /// be made in both.
        /// </summary>
        public void ApplyReportProperties(Tekla.Structures.Model.Assembly teklaAssembly, AC.Applications.StruWalker.Controls.Assembly struwalkerAssembly, StruWalkerModel struwalkerModel) {
            var reportKeys = new ArrayList(mReportPropertyDefinitions.Keys);

            var textResult = new Hashtable();
            // The three batch calls here behave the same way as in the entity overload: a failed
            // batch is skipped, and lookups still need the key in the table.
            var getTextSuccess = teklaAssembly.GetStringReportProperties(reportKeys, ref textResult);

            var doubleResult = new Hashtable();
            var getDoubleSuccess = teklaAssembly.GetDoubleReportProperties(reportKeys, ref doubleResult);

            var integerResult = new Hashtable();
            var getIntegerSuccess = teklaAssembly.GetIntegerReportProperties(reportKeys, ref integerResult);

            AttributeDefinition attributeDefinition = null;
            foreach (var reportProperty in mReportPropertyDefinitions) {
                // The same exact, case-sensitive match, so unknown data types fall to the text
                // branch here as well.
                switch (reportProperty.Value.Item2) {
                case "Text":
                default:
                    attributeDefinition = GetStringAttributeDefinition(struwalkerModel, reportProperty);
                    if (getTextSuccess && textResult.ContainsKey(reportProperty.Key)) {
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, textResult[reportProperty.Key].ToString());
                    } else if (getDoubleSuccess && doubleResult.ContainsKey(reportProperty.Key)) {
                        double result = (double) doubleResult[reportProperty.Key];
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, result.ToString("#0.000"));
                    } else if (getIntegerSuccess && integerResult.ContainsKey(reportProperty.Key)) {
                        int result = (int) integerResult[reportProperty.Key];
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, result.ToString());
                    }
                    break;
                case "Integer":
                    attributeDefinition = GetIntegerAttributeDefinition(struwalkerModel, reportProperty);
                    if (getTextSuccess && textResult.ContainsKey(reportProperty.Key)) {
                        int result;
                        if (!int.TryParse(textResult[reportProperty.Key].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out result)) {
                            // A value that does not parse skips this property on this assembly,
                            // after its definition has already been created.
                            continue;
                        }
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, result);
                    } else if (getDoubleSuccess && doubleResult.ContainsKey(reportProperty.Key)) {
                        double result = (double) doubleResult[reportProperty.Key];
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, (int) result);
                    } else if (getIntegerSuccess && integerResult.ContainsKey(reportProperty.Key)) {
                        if (attributeDefinition.DataType == typeof(bool)) {
                            struwalkerAssembly.SetAttribute(attributeDefinition.Key, (int) integerResult[reportProperty.Key] != 0);
                        } else {
                            struwalkerAssembly.SetAttribute(attributeDefinition.Key, (int) integerResult[reportProperty.Key]);
                        }
                    }
                    break;
                case "Decimal":
                    attributeDefinition = GetDoubleAttributeDefinition(struwalkerModel, reportProperty);
                    if (getDoubleSuccess && doubleResult.ContainsKey(reportProperty.Key)) {
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, Convert.ToSingle((double) doubleResult[reportProperty.Key]));
                    } else if (getIntegerSuccess && integerResult.ContainsKey(reportProperty.Key)) {
                        int result = (int) integerResult[reportProperty.Key];
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, Convert.ToSingle(result));
                    } else if (getTextSuccess && textResult.ContainsKey(reportProperty.Key)) {
                        float result;
                        if (!float.TryParse(textResult[reportProperty.Key].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out result)) {
                            continue;
                        }
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, result);
                    }
                    break;
                case "Date":
                    attributeDefinition = GetDateAttributeDefinition(struwalkerModel, reportProperty);
                    if (getIntegerSuccess && integerResult.ContainsKey(reportProperty.Key)) {
                        int result = (int) integerResult[reportProperty.Key];
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, UnixEpochTime.AddSeconds(result));
                    } else if (getDoubleSuccess && doubleResult.ContainsKey(reportProperty.Key)) {
                        double result = (double) doubleResult[reportProperty.Key];
                        // As in the entity overload, the double is cast to int before AddSeconds,
                        // so the fraction of a second is dropped.
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, UnixEpochTime.AddSeconds((int) result));
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Reads all of the object's user properties in three batches, without passing a key list.
        /// It then looks up each key of the user attribute table in those batches. Entries that
        /// share a display name resolve to one definition, so when the object carries both keys,
        /// the entry enumerated later sets the value last.
        /// </summary>
        public void ApplyUserAttributes(ModelObject teklaObject, Entity struwalkerEntity, StruWalkerModel struwalkerModel) {
            var textResult = new Hashtable();
            // The result flags work as for report properties: a key found in a batch whose call
            // failed is not used.
            var getTextSuccess = teklaObject.GetStringUserProperties(ref textResult);

            var doubleResult = new Hashtable();
            var getDoubleSuccess = teklaObject.GetDoubleUserProperties(ref doubleResult);

            var integerResult = new Hashtable();
            var getIntegerSuccess = teklaObject.GetIntegerUserProperties(ref integerResult);

            AttributeDefinition attributeDefinition = null;
            // The review definition comes from the user attribute getters, so its key is the "EUA"
            // form that ExtractUserAttributes looks for.
            foreach (var userAttribute in mUserAttributeDefinitions) {
                switch (userAttribute.Value.Item2) {
                case "Text":
                default:
                    // When this getter creates or adopts a definition with a null key, the key
                    // becomes "EUA" plus the display name, so "Camber" becomes "EUACamber".
                    attributeDefinition = GetStringUserAttributeDefinition(struwalkerModel, userAttribute);
                    if (getTextSuccess && textResult.ContainsKey(userAttribute.Key)) {
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, textResult[userAttribute.Key].ToString());
                    } else if (getDoubleSuccess && doubleResult.ContainsKey(userAttribute.Key)) {
                        double result = (double) doubleResult[userAttribute.Key];
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, result.ToString("#0.000"));
                    } else if (getIntegerSuccess && integerResult.ContainsKey(userAttribute.Key)) {
                        int result = (int) integerResult[userAttribute.Key];
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, result.ToString());
                    }
                    break;
                case "Integer":
                    attributeDefinition = GetIntegerUserAttributeDefinition(struwalkerModel, userAttribute);
                    if (getTextSuccess && textResult.ContainsKey(userAttribute.Key)) {
                        int result;
                        // The same invariant parse as for report properties: "1,234" gives 1234,
                        // and text that does not parse skips the attribute.
                        if (!int.TryParse(textResult[userAttribute.Key].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out result)) {
                            continue;
                        }
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, result);
                    } else if (getDoubleSuccess && doubleResult.ContainsKey(userAttribute.Key)) {
                        double result = (double) doubleResult[userAttribute.Key];
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, (int) result);
                    } else if (getIntegerSuccess && integerResult.ContainsKey(userAttribute.Key)) {
                        // For the six keys in BooleanUserAttributeKeys, a newly created definition
                        // is bool, so this branch stores true or false for them.
                        if (attributeDefinition.DataType == typeof(bool)) {
                            struwalkerEntity.SetAttribute(attributeDefinition.Key, (int) integerResult[userAttribute.Key] != 0);
                        } else {
                            struwalkerEntity.SetAttribute(attributeDefinition.Key, (int) integerResult[userAttribute.Key]);
                        }
                    }
                    break;
                case "Decimal":
                    attributeDefinition = GetDoubleUserAttributeDefinition(struwalkerModel, userAttribute);
                    if (getDoubleSuccess && doubleResult.ContainsKey(userAttribute.Key)) {
                        // Stored as float to match the float type given by
                        // GetDoubleUserAttributeDefinition. ExtractUserAttributes widens it back
                        // to double.
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, Convert.ToSingle((double) doubleResult[userAttribute.Key]));
                    } else if (getIntegerSuccess && integerResult.ContainsKey(userAttribute.Key)) {
                        int result = (int) integerResult[userAttribute.Key];
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, Convert.ToSingle(result));
                    } else if (getTextSuccess && textResult.ContainsKey(userAttribute.Key)) {
                        float result;
                        if (!float.TryParse(textResult[userAttribute.Key].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out result)) {
                            continue;
                        }
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, result);
                    }
                    break;
                case "Date":
                    attributeDefinition = GetDateUserAttributeDefinition(struwalkerModel, userAttribute);
                    if (getIntegerSuccess && integerResult.ContainsKey(userAttribute.Key)) {
                        int result = (int) integerResult[userAttribute.Key];
                        // The integer is read as seconds after UnixEpochTime.
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, UnixEpochTime.AddSeconds(result));
                    } else if (getDoubleSuccess && doubleResult.ContainsKey(userAttribute.Key)) {
                        double result = (double) doubleResult[userAttribute.Key];
                        // A date held as a double is cut to whole seconds before it is added, so a
                        // value written by SetStrumisRoleAttributes with a fraction comes back
                        // without it.
                        struwalkerEntity.SetAttribute(attributeDefinition.Key, UnixEpochTime.AddSeconds((int) result));
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Assembly counterpart of the entity overload, with the same batch order, parsing and
        /// truncation in every branch.
        /// </summary>
        public void ApplyUserAttributes(Tekla.Structures.Model.Assembly teklaAssembly, AC.Applications.StruWalker.Controls.Assembly struwalkerAssembly, StruWalkerModel struwalkerModel) {
            var textResult = new Hashtable();
            var getTextSuccess = teklaAssembly.GetStringUserProperties(ref textResult);

            var doubleResult = new Hashtable();
            var getDoubleSuccess = teklaAssembly.GetDoubleUserProperties(ref doubleResult);

            var integerResult = new Hashtable();
            var getIntegerSuccess = teklaAssembly.GetIntegerUserProperties(ref integerResult);

            AttributeDefinition attributeDefinition = null;
            // Iterates the same shared table as the entity overload, so keys added from the file
            // apply to assemblies too.
            foreach (var userAttribute in mUserAttributeDefinitions) {
                switch (userAttribute.Value.Item2) {
                case "Text":
                default:
                    attributeDefinition = GetStringUserAttributeDefinition(struwalkerModel, userAttribute);
                    if (getTextSuccess && textResult.ContainsKey(userAttribute.Key)) {
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, textResult[userAttribute.Key].ToString());
                    } else if (getDoubleSuccess && doubleResult.ContainsKey(userAttribute.Key)) {
                        double result = (double) doubleResult[userAttribute.Key];
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, result.ToString("#0.000"));
                    } else if (getIntegerSuccess && integerResult.ContainsKey(userAttribute.Key)) {
                        int result = (int) integerResult[userAttribute.Key];
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, result.ToString());
                    }
                    break;
                case "Integer":
                    attributeDefinition = GetIntegerUserAttributeDefinition(struwalkerModel, userAttribute);
                    if (getTextSuccess && textResult.ContainsKey(userAttribute.Key)) {
                        int result;
                        if (!int.TryParse(textResult[userAttribute.Key].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out result)) {
                            // A value that does not parse skips this attribute on this assembly
                            // only.
                            continue;
                        }
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, result);
                    } else if (getDoubleSuccess && doubleResult.ContainsKey(userAttribute.Key)) {
                        double result = (double) doubleResult[userAttribute.Key];
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, (int) result);
                    } else if (getIntegerSuccess && integerResult.ContainsKey(userAttribute.Key)) {
                        if (attributeDefinition.DataType == typeof(bool)) {
                            // Stores whether the integer is nonzero when the definition found or
                            // created is bool-typed.
                            struwalkerAssembly.SetAttribute(attributeDefinition.Key, (int) integerResult[userAttribute.Key] != 0);
                        } else {
                            struwalkerAssembly.SetAttribute(attributeDefinition.Key, (int) integerResult[userAttribute.Key]);
                        }
                    }
                    break;
                case "Decimal":
                    attributeDefinition = GetDoubleUserAttributeDefinition(struwalkerModel, userAttribute);
                    if (getDoubleSuccess && doubleResult.ContainsKey(userAttribute.Key)) {
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, Convert.ToSingle((double) doubleResult[userAttribute.Key]));
                    } else if (getIntegerSuccess && integerResult.ContainsKey(userAttribute.Key)) {
                        int result = (int) integerResult[userAttribute.Key];
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, Convert.ToSingle(result));
                    } else if (getTextSuccess && textResult.ContainsKey(userAttribute.Key)) {
                        float result;
                        if (!float.TryParse(textResult[userAttribute.Key].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out result)) {
                            continue;
                        }
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, result);
                    }
                    break;
                case "Date":
                    attributeDefinition = GetDateUserAttributeDefinition(struwalkerModel, userAttribute);
                    if (getIntegerSuccess && integerResult.ContainsKey(userAttribute.Key)) {
                        int result = (int) integerResult[userAttribute.Key];
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, UnixEpochTime.AddSeconds(result));
                    } else if (getDoubleSuccess && doubleResult.ContainsKey(userAttribute.Key)) {
                        double result = (double) doubleResult[userAttribute.Key];
                        // Truncates a double to whole seconds before adding it to UnixEpochTime,
                        // as in the entity overload.
                        struwalkerAssembly.SetAttribute(attributeDefinition.Key, UnixEpochTime.AddSeconds((int) result));
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Looks the definition up by display name and creates a string-typed user attribute
        /// definition only when none exists. An existing definition is reused with its own type and
        /// key. Only a null key is replaced with the "EUA" form.
        /// </summary>
        private AttributeDefinition GetStringUserAttributeDefinition(StruWalkerModel struwalkerModel, KeyValuePair<string, Tuple<string, string>> userAttribute) {
            var attributeDefinition = struwalkerModel.GetAttributeDefinitionByName(userAttribute.Value.Item1)
                                      ?? struwalkerModel.AddUserAttributeDefinition(userAttribute.Value.Item1, typeof(string));
            if (attributeDefinition.Key == null) {
                attributeDefinition.Key = "EUA" + userAttribute.Value.Item1;
            }
            return attributeDefinition;
        }

        /// <summary>
        /// Creates a float-typed definition when none exists, matching the Convert.ToSingle values
        /// the Decimal branches store.
        /// </summary>
        private AttributeDefinition GetDoubleUserAttributeDefinition(StruWalkerModel struwalkerModel, KeyValuePair<string, Tuple<string, string>> userAttribute) {
            var attributeDefinition = struwalkerModel.GetAttributeDefinitionByName(userAttribute.Value.Item1)
                                      ?? struwalkerModel.AddUserAttributeDefinition(userAttribute.Value.Item1, typeof(float));
            if (attributeDefinition.Key == null) {
                attributeDefinition.Key = "EUA" + userAttribute.Value.Item1;
            }
            return attributeDefinition;
        }

        /// <summary>
        /// The type of a new definition comes from the Tekla key, not the display name. Bool keys
        /// are checked first, then date keys, and int is the fallback. An existing definition found
        /// by name keeps whatever type it already has.
        /// </summary>
        private AttributeDefinition GetIntegerUserAttributeDefinition(StruWalkerModel struwalkerModel, KeyValuePair<string, Tuple<string, string>> userAttribute) {
            var attributeDefinition = struwalkerModel.GetAttributeDefinitionByName(userAttribute.Value.Item1);
            if (attributeDefinition == null) {
                if (BooleanUserAttributeKeys.Contains(userAttribute.Key)) {
                    attributeDefinition = struwalkerModel.AddUserAttributeDefinition(userAttribute.Value.Item1, typeof(bool));
                } else if (DateUserAttributeKeys.Contains(userAttribute.Key)) {
                    attributeDefinition = struwalkerModel.AddUserAttributeDefinition(userAttribute.Value.Item1, typeof(DateTime));
                } else {
                    attributeDefinition = struwalkerModel.AddUserAttributeDefinition(userAttribute.Value.Item1, typeof(int));
                }
            }
            if (attributeDefinition.Key == null) {
                attributeDefinition.Key = "EUA" + userAttribute.Value.Item1;
            }
            return attributeDefinition;
        }

        /// <summary>
        /// Always creates a DateTime-typed definition when none exists. The date branches store
        /// UnixEpochTime plus seconds under it.
        /// </summary>
        private AttributeDefinition GetDateUserAttributeDefinition(StruWalkerModel struwalkerModel, KeyValuePair<string, Tuple<string, string>> userAttribute) {
            var attributeDefinition = struwalkerModel.GetAttributeDefinitionByName(userAttribute.Value.Item1);
            if (attributeDefinition == null) {
                attributeDefinition = struwalkerModel.AddUserAttributeDefinition(userAttribute.Value.Item1, typeof(DateTime));
            }
            if (attributeDefinition.Key == null) {
                attributeDefinition.Key = "EUA" + userAttribute.Value.Item1;
            }
            return attributeDefinition;
        }

        /// <summary>
        /// Report definitions are created with AddAttributeDefinition, not
        /// AddUserAttributeDefinition, and a null key becomes the bare display name. A report
        /// property and a user attribute with the same display name still resolve to one
        /// definition, because the lookup is by name.
        /// </summary>
        private AttributeDefinition GetStringAttributeDefinition(StruWalkerModel struwalkerModel, KeyValuePair<string, Tuple<string, string>> userAttribute) {
            var attributeDefinition = struwalkerModel.GetAttributeDefinitionByName(userAttribute.Value.Item1)
                                      ?? struwalkerModel.AddAttributeDefinition(userAttribute.Value.Item1, typeof(string));
            if (attributeDefinition.Key == null) {
                attributeDefinition.Key = userAttribute.Value.Item1;
            }
            return attributeDefinition;
        }

        /// <summary>
        /// Float-typed report definition, created only when no definition has this display name.
        /// </summary>
        private AttributeDefinition GetDoubleAttributeDefinition(StruWalkerModel struwalkerModel, KeyValuePair<string, Tuple<string, string>> userAttribute) {
            var attributeDefinition = struwalkerModel.GetAttributeDefinitionByName(userAttribute.Value.Item1)
                                      ?? struwalkerModel.AddAttributeDefinition(userAttribute.Value.Item1, typeof(float));
            if (attributeDefinition.Key == null) {
                attributeDefinition.Key = userAttribute.Value.Item1;
            }
            return attributeDefinition;
        }

        /// <summary>
        /// Chooses bool, DateTime or int by the same key sets as the user attribute getter, but
        /// creates a report-style definition whose key has no prefix.
        /// </summary>
        private AttributeDefinition GetIntegerAttributeDefinition(StruWalkerModel struwalkerModel, KeyValuePair<string, Tuple<string, string>> userAttribute) {
            var attributeDefinition = struwalkerModel.GetAttributeDefinitionByName(userAttribute.Value.Item1);
            if (attributeDefinition == null) {
                if (BooleanUserAttributeKeys.Contains(userAttribute.Key)) {
                    attributeDefinition = struwalkerModel.AddAttributeDefinition(userAttribute.Value.Item1, typeof(bool));
                } else if (DateUserAttributeKeys.Contains(userAttribute.Key)) {
                    attributeDefinition = struwalkerModel.AddAttributeDefinition(userAttribute.Value.Item1, typeof(DateTime));
                } else {
                    attributeDefinition = struwalkerModel.AddAttributeDefinition(userAttribute.Value.Item1, typeof(int));
                }
            }
            if (attributeDefinition.Key == null) {
                attributeDefinition.Key = userAttribute.Value.Item1;
            }
            return attributeDefinition;
        }

        /// <summary>
        /// Creates a DateTime report definition when none exists and sets the key to the display
        /// name when it is null.
        /// </summary>
        private AttributeDefinition GetDateAttributeDefinition(StruWalkerModel struwalkerModel, KeyValuePair<string, Tuple<string, string>> userAttribute) {
            var attributeDefinition = struwalkerModel.GetAttributeDefinitionByName(userAttribute.Value.Item1);
            if (attributeDefinition == null) {
                attributeDefinition = struwalkerModel.AddAttributeDefinition(userAttribute.Value.Item1, typeof(DateTime));
            }
            if (attributeDefinition.Key == null) {
                attributeDefinition.Key = userAttribute.Value.Item1;
            }
            return attributeDefinition;
        }

        /// <summary>
        /// Writes each user attribute whose "EUA" definition exists, and which this entity has a
        /// value for, back onto the Tekla part. Definitions missing from the model and values the
        /// entity lacks are skipped. The Tekla overload of SetUserProperty is chosen by the
        /// definition's DataType.
        /// </summary>
        public void ExtractUserAttributes(Tekla.Structures.Model.Part teklaPart, Entity struwalkerEntity, StruWalkerModel struwalkerModel) {
            string key = string.Empty;
            AttributeDefinition attributeDefinition = null;
            foreach (var attribute in mUserAttributeDefinitions) {
                // Keys that share a display name, such as the part and assembly "Fabricated By"
                // keys, build the same lookup key. The one value is therefore written under each
                // of those Tekla keys.
                key = "EUA" + attribute.Value.Item1;
                // Looks the definition up by key, not by name, so only a definition whose key is
                // exactly this "EUA" string is found.
                attributeDefinition = struwalkerModel.GetAttributeDefinition(key);
                if (attributeDefinition != null) {
                    object value = null;
                    // This overload passes the definition object itself. The assembly overload
                    // passes only its key.
                    if (struwalkerEntity.GetAttribute(attributeDefinition, out value)) {
                        if (attributeDefinition.DataType == typeof(string)) {
                            // Any stored value is written as text through ToString.
                            teklaPart.SetUserProperty(attribute.Key, value.ToString());
                        } else if (attributeDefinition.DataType == typeof(double)) {
                            teklaPart.SetUserProperty(attribute.Key, (double) value);
                        } else if (attributeDefinition.DataType == typeof(float)) {
                            // Unboxes the float first, because a boxed float cannot be unboxed
                            // straight to double, and then widens it for the double overload.
                            teklaPart.SetUserProperty(attribute.Key, (double) (float) value);
                        } else if (attributeDefinition.DataType == typeof(int)) {
                            teklaPart.SetUserProperty(attribute.Key, (int) value);
                        } else if (attributeDefinition.DataType == typeof(bool)) {
                            // A bool is stored as the integer 1 or 0, which the Integer branch of
                            // ApplyUserAttributes reads back as true or false for bool
                            // definitions.
                            teklaPart.SetUserProperty(attribute.Key, (bool) value ? 1 : 0);
                        } else if (attributeDefinition.DataType == typeof(DateTime)) {
                            // The value becomes whole seconds since UnixEpochTime, with the
                            // fraction truncated by the int cast. For example, 86400.9 seconds is
                            // written as 86400. The result must fit in an int, and the int cast
                            // does not check for overflow.
                            var difference = ((DateTime) value).Subtract(UnixEpochTime);
                            // A DateTime definition is written as an int count of whole seconds. A
                            // definition of any type not listed above writes nothing.
                            teklaPart.SetUserProperty(attribute.Key, (int) difference.TotalSeconds);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as the part overload, but it reads the value from the StruWalker assembly by
        /// the definition's key through the generic GetAttribute&lt;object&gt;.
        /// </summary>
        public void ExtractUserAttributes(Tekla.Structures.Model.Assembly teklaAssembly, AC.Applications.StruWalker.Controls.Assembly struwalkerAssembly, StruWalkerModel struwalkerModel) {
            string key = string.Empty;
            AttributeDefinition attributeDefinition = null;
            foreach (var attribute in mUserAttributeDefinitions) {
                key = "EUA" + attribute.Value.Item1;
                attributeDefinition = struwalkerModel.GetAttributeDefinition(key);
                if (attributeDefinition != null) {
                    object value = null;
                    // A false return means this assembly has no value for the attribute, and
                    // nothing is written for that key.
                    if (struwalkerAssembly.GetAttribute<object>(attributeDefinition.Key, out value)) {
                        if (attributeDefinition.DataType == typeof(string)) {
                            teklaAssembly.SetUserProperty(attribute.Key, value.ToString());
                        } else if (attributeDefinition.DataType == typeof(double)) {
                            teklaAssembly.SetUserProperty(attribute.Key, (double) value);
                        } else if (attributeDefinition.DataType == typeof(float)) {
                            teklaAssembly.SetUserProperty(attribute.Key, (double) (float) value);
                        } else if (attributeDefinition.DataType == typeof(int)) {
                            // The unbox to int needs the boxed value to be an int, which is what
                            // the Integer branches store for int definitions.
                            teklaAssembly.SetUserProperty(attribute.Key, (int) value);
                        } else if (attributeDefinition.DataType == typeof(bool)) {
                            // A bool becomes 1 or 0, the same integer form the integer getters
                            // turn back into a bool.
                            teklaAssembly.SetUserProperty(attribute.Key, (bool) value ? 1 : 0);
                        } else if (attributeDefinition.DataType == typeof(DateTime)) {
                            // The date is converted to whole seconds since UnixEpochTime, and the
                            // fraction is dropped by the int cast.
                            var difference = ((DateTime) value).Subtract(UnixEpochTime);
                            // Whole seconds only. A date before UnixEpochTime gives a negative
                            // count, and a fractional part is dropped toward zero.
                            teklaAssembly.SetUserProperty(attribute.Key, (int) difference.TotalSeconds);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies each mapped status column of one row onto the Tekla part. The column's DataType
        /// decides which SetUserProperty overload is used: bool as 1 or 0, double and int as
        /// themselves, DateTime as seconds, and anything else as text. Null cells are skipped, so a
        /// DBNull never clears an existing property.
        /// </summary>
        public static void SetStrumisRoleAttributes(Tekla.Structures.Model.Part teklaPart, DataRow statusRow) {
            foreach (var map in StrumisStatusStatusRolePartAttributeMap) {
                // A DBNull cell leaves the part's current value for that key unchanged.
                if (statusRow[map.Key] != DBNull.Value) {
                    // The check uses the column's declared DataType, so a boolean stored in an int
                    // column is written as that int, not as 1 or 0.
                    if (statusRow.Table.Columns[map.Key].DataType == typeof(bool)) {
                        // True becomes 1 and false becomes 0, the integer form the bool keys use
                        // elsewhere in this class.
                        teklaPart.SetUserProperty(map.Value, (bool) statusRow[map.Key] ? 1 : 0);
                    } else if (statusRow.Table.Columns[map.Key].DataType == typeof(double)) {
                        teklaPart.SetUserProperty(map.Value, (double) statusRow[map.Key]);
                    } else if (statusRow.Table.Columns[map.Key].DataType == typeof(int)) {
                        teklaPart.SetUserProperty(map.Value, (int) statusRow[map.Key]);
                    } else if (statusRow.Table.Columns[map.Key].DataType == typeof(DateTime)) {
                        // This passes the whole TotalSeconds double, fraction included, so the
                        // double overload of SetUserProperty is used. For example, a value 90.5
                        // seconds after UnixEpochTime is stored as 90.5.
                        teklaPart.SetUserProperty(map.Value, ((DateTime) statusRow[map.Key]).Subtract(UnixEpochTime).TotalSeconds);
                    } else {
                        // Every other column type, such as decimal or string, is written as text
                        // using ToString in the current culture, so a decimal 12.5 may be written
                        // with a comma as its separator.
                        teklaPart.SetUserProperty(map.Value, statusRow[map.Key].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// The assembly counterpart, driven by the assembly map, with the same type rules and the
        /// same skipping of null cells. Every column in the assembly map must exist in the row's
        /// table.
        /// </summary>
        public static void SetStrumisRoleAttributes(Tekla.Structures.Model.Assembly teklaAssembly, DataRow statusRow) {
            foreach (var map in StrumisStatusStatusRoleAssemblyAttributeMap) {
                if (statusRow[map.Key] != DBNull.Value) {
                    if (statusRow.Table.Columns[map.Key].DataType == typeof(bool)) {
                        teklaAssembly.SetUserProperty(map.Value, (bool) statusRow[map.Key] ? 1 : 0);
                    } else if (statusRow.Table.Columns[map.Key].DataType == typeof(double)) {
                        teklaAssembly.SetUserProperty(map.Value, (double) statusRow[map.Key]);
                    } else if (statusRow.Table.Columns[map.Key].DataType == typeof(int)) {
                        teklaAssembly.SetUserProperty(map.Value, (int) statusRow[map.Key]);
                    } else if (statusRow.Table.Columns[map.Key].DataType == typeof(DateTime)) {
                        // Passes the full TotalSeconds double, so a date 90.5 seconds after
                        // UnixEpochTime is written as 90.5. The date branches of
                        // ApplyUserAttributes read it back truncated to 90.
                        teklaAssembly.SetUserProperty(map.Value, ((DateTime) statusRow[map.Key]).Subtract(UnixEpochTime).TotalSeconds);
                    } else {
                        // Any other column type is written through ToString, the same fallback as
                        // in the part overload.
                        teklaAssembly.SetUserProperty(map.Value, statusRow[map.Key].ToString());
                    }
                }
            }
        }
    }
}
