/*
 * Declares the assembly's version constants and the FlexRio system-model plug-in: the key names,
 * kinds, symbols, catalog items and name validation that the catalog and process services find
 * through export attributes. Every XName and KindName here is built from
 * FlexRioSystemModelNamespaceSchema's namespace, which is the only state the types share. Catalog
 * items each create a FlexRioCatalogBuilderHelper and hand it their local name and short model
 * name; the helper picks the process kind and whether an accessory slot is added. FamMetadata
 * reads three required keys and up to nine optional keys from catalog metadata, and yields null
 * when any required key is absent.
 */
namespace NationalInstruments.Internal
{
    // Contains version info for the assembly
    internal class NIAssemblyInfo
    {
        /// <summary>
        /// The instance constructor has an empty body; the attribute only silences the analyzer
        /// rule that would otherwise ask for the members to be static.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public NIAssemblyInfo()
        {
        }
        /// <summary>
        /// These are const fields, so any assembly that references them embeds the literal value
        /// when it is compiled, rather than reading it from this assembly at run time.
        /// </summary>
        public const string Version = "9.0.0.0";
        public const string ReadableFileVersion = "9.10.0f685";
        public const string FileVersion = "9.10.0.49837";
        public const string ProductVersion = "2023 Q4";
        public const int FileBuildYear = 2023;
    }
}
namespace NationalInstruments.FlexRio.SystemDesign.SystemModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Xml.Linq;
    using NationalInstruments.DynamicProperties;
    using NationalInstruments.FlexRio.SystemDesign;
    using NationalInstruments.FlexRio.SystemDesign.Resources;
    using NationalInstruments.Pxi.SystemModel;
    using NationalInstruments.SourceModel;
    using NationalInstruments.SourceModel.Persistence;
    using NationalInstruments.SystemManagement;
    using NationalInstruments.SystemModel;

    /// <summary>
    /// Each key is the local name prefixed with "FamMetadata." in the schema namespace; FamMetadata
    /// looks values up by exactly these names, so renaming one stops lookups of metadata stored
    /// under the old name.
    /// </summary>
    internal static class FamMetadataKeys
    {
        public static readonly XName FamFile = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName("FamMetadata.FamFile");
        public static readonly XName FamClipSockets = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName("FamMetadata.FamClipSockets");
        public static readonly XName FamModuleId = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName("FamMetadata.FamModuleId");
        public static readonly XName IoModSyncClock = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName("FamMetadata.IoModSyncClock");
        public static readonly XName IoModSyncClockSource = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName("FamMetadata.IoModSyncClockSource");
        public static readonly XName VccoLevel = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName("FamMetadata.VccoLevel");
        public static readonly XName VccoStage = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName("FamMetadata.VccoStage");
        public static readonly XName Stage33 = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName("FamMetadata.Stage33");
        public static readonly XName Stage12 = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName("FamMetadata.Stage12");
        public static readonly XName Stage0Delay = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName("FamMetadata.Stage0Delay");
        public static readonly XName Stage1Delay = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName("FamMetadata.Stage1Delay");
        public static readonly XName Stage2Delay = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName("FamMetadata.Stage2Delay");
    }

    /// <summary>
    /// Read-only snapshot of one catalog entry's metadata; the private constructor and private
    /// setters mean instances come only from GetFrom and cannot be changed afterwards.
    /// </summary>
    public class FamMetadata
    {
        private FamMetadata()
        {
        }

        public string FamFile { get; private set; }
        /// <summary>
        /// Holds whatever list the metadata dictionary returned for the key; no check is made on
        /// its element count or contents.
        /// </summary>
        public List<string> FamClipSockets { get; private set; }
        public string FamModuleId { get; private set; }
        public string IoModSyncClock { get; private set; }
        public string IoModSyncClockSource { get; private set; }
        public string VccoLevel { get; private set; }
        /// <summary>
        /// This and the five Stage properties below are read as int, because their defaults in
        /// TryInitializeOptionalKeysFromMetadata are int literals.
        /// </summary>
        public int VccoStage { get; private set; }
        public int Stage33 { get; private set; }
        public int Stage12 { get; private set; }
        public int Stage0Delay { get; private set; }
        public int Stage1Delay { get; private set; }
        public int Stage2Delay { get; private set; }

        /// <summary>
        /// Returns a populated instance, or null when any of FamClipSockets, FamModuleId or FamFile
        /// is missing, so every caller must handle null; the CatalogMetadata argument is passed on
        /// to both readers as an IMetadataDictionary.
        /// </summary>
        public static FamMetadata GetFrom(CatalogMetadata catalogMetadata)
        {
            var metadata = new FamMetadata();
            // Required keys are checked first, so metadata lacking any of them is rejected before
            // optional defaults are filled in.
            if (!metadata.TryInitializeRequiredKeysFromMetadata(catalogMetadata))
            {
                return null;
            }
            // The optional reader cannot fail: every key it reads falls back to a default, so its
            // outcome needs no check.
            metadata.TryInitializeOptionalKeysFromMetadata(catalogMetadata);
            return metadata;
        }

        /// <summary>
        /// Fills every optional property; for each key, the type argument of GetValueOrDefault is
        /// inferred from the default literal, so the first three are looked up as string and the
        /// remaining six as int.
        /// </summary>
        private void TryInitializeOptionalKeysFromMetadata(IMetadataDictionary metadataDictionary)
        {
            // Example: metadata with no IoModSyncClock entry leaves the property "SUPPORTED"; an
            // entry present under the key replaces the default.
            IoModSyncClock = GetValueOrDefault(metadataDictionary, FamMetadataKeys.IoModSyncClock, "SUPPORTED");
            IoModSyncClockSource = GetValueOrDefault(metadataDictionary, FamMetadataKeys.IoModSyncClockSource, "NONE");
            // The level default is the string "3.3", not a number, so any comparison on VccoLevel
            // has to be made on text.
            VccoLevel = GetValueOrDefault(metadataDictionary, FamMetadataKeys.VccoLevel, "3.3");
            VccoStage = GetValueOrDefault(metadataDictionary, FamMetadataKeys.VccoStage, 0);
            // Stage33 defaults to 1 while VccoStage and Stage12 default to 0.
            Stage33 = GetValueOrDefault(metadataDictionary, FamMetadataKeys.Stage33, 1);
            Stage12 = GetValueOrDefault(metadataDictionary, FamMetadataKeys.Stage12, 0);
            // Stage0Delay is the only delay with a non-zero default, 10; Stage1Delay and
            // Stage2Delay default to 0.
            Stage0Delay = GetValueOrDefault(metadataDictionary, FamMetadataKeys.Stage0Delay, 10);
            Stage1Delay = GetValueOrDefault(metadataDictionary, FamMetadataKeys.Stage1Delay, 0);
            Stage2Delay = GetValueOrDefault(metadataDictionary, FamMetadataKeys.Stage2Delay, 0);
        }

        /// <summary>
        /// Checks all three keys without returning early, setting each property that is found, and
        /// returns true only when every lookup succeeds; on false, GetFrom discards the partly
        /// filled instance.
        /// </summary>
        private bool TryInitializeRequiredKeysFromMetadata(IMetadataDictionary metadataDictionary)
        {
            bool allKeysFound = true;

            List<string> famClipSockets;
            // The value must be retrievable as List<string>; the lookup is typed, so a differently
            // typed value does not count as present here.
            if (metadataDictionary.TryGetValue<List<string>>(FamMetadataKeys.FamClipSockets, out famClipSockets))
            {
                FamClipSockets = famClipSockets;
            }
            else
            {
                allKeysFound = false;
            }

            string famModuleId;
            if (metadataDictionary.TryGetValue<string>(FamMetadataKeys.FamModuleId, out famModuleId))
            {
                FamModuleId = famModuleId;
            }
            else
            {
                allKeysFound = false;
            }

            string famFile;
            if (metadataDictionary.TryGetValue<string>(FamMetadataKeys.FamFile, out famFile))
            {
                FamFile = famFile;
            }
            else
            {
                allKeysFound = false;
            }

            return allKeysFound;
        }

        /// <summary>
        /// Typed lookup with a fallback: yields the stored value when TryGetValue&lt;T&gt; succeeds
        /// and defaultValue otherwise.
        /// </summary>
        private static T GetValueOrDefault<T>(IMetadataDictionary metadataDictionary, XName key, T defaultValue)
        {
            T value;
            return metadataDictionary.TryGetValue<T>(key, out value) ? value : defaultValue;
        }
    }

    /// <summary>
    /// Stateless helper; each catalog item creates a new instance inside its Build call, so nothing
    /// carries over between builds.
    /// </summary>
    internal class FlexRioCatalogBuilderHelper
    {
        /// <summary>
        /// Builds a module of FlexRioDigitalModuleKind, which, unlike BuildFlexRioModuleWithFam,
        /// adds no accessory slot and instead sets the supported self-test modes symbol to 1.
        /// </summary>
        internal void BuildFlexRioDigitalModule(ICatalogItemBuilder builder, string catalogItemName, string modelName)
        {
            var moduleProcess = builder.BuildPxieModule(FlexRioDigitalModuleKind.Name, FlexRioCatalogConstants.FlexRioAliasName, catalogItemName);
            // The alias passed to BuildPxieModule and the default alias are the same constant,
            // matching the existing note that every FlexRIO module shares both names.
            builder.SetValue(moduleProcess, Symbols.DefaultAliasName, FlexRioCatalogConstants.FlexRioAliasName);
            // The model name is the short display name the catalog item passes in, not its local
            // name.
            builder.SetValue(moduleProcess, Symbols.ModelName, modelName);
            builder.SetValue(moduleProcess, DiscoverySymbols.SupportedSelfTestModes, 1);
        }
        /// <summary>
        /// Builds a module of FlexRioFamModuleKind with a single FamAccessorySlotKind subprocess
        /// named "FamSlot", the slot into which a FamKind accessory can be placed.
        /// </summary>
        internal void BuildFlexRioModuleWithFam(ICatalogItemBuilder builder, string catalogItemName, string modelName)
        {
            var moduleProcess = builder.BuildPxieModule(FlexRioFamModuleKind.Name, FlexRioCatalogConstants.FlexRioAliasName, catalogItemName);
            builder.SetValue(moduleProcess, Symbols.DefaultAliasName, FlexRioCatalogConstants.FlexRioAliasName);
            builder.SetValue(moduleProcess, Symbols.ModelName, modelName);
            builder.CreateSubprocess<FamAccessorySlotKind>(moduleProcess, "FamSlot");
        }

        /// <summary>
        /// Works through ICatalogBuilderHelper rather than ICatalogItemBuilder: creates a catalog
        /// item and a FamKind root process, both named catalogName, and sets AliasName, not
        /// DefaultAliasName, to the caller's alias.
        /// </summary>
        internal void BuildFam(string defaultAlias, string catalogName, string modelName, ICatalogBuilderHelper helper)
        {
            var catalog = helper.CreateCatalogItem(catalogName);
            var famProcess = helper.CreateRootProcess<FamKind>(catalog, catalogName);
            helper.SetValue(famProcess, Symbols.AliasName, defaultAlias);
            helper.SetValue(famProcess, Symbols.ModelName, modelName);
        }
    }
}

namespace NationalInstruments.FlexRio.SystemDesign.SystemModel
{
    using System.Xml.Linq;
    using NationalInstruments.Pxi.SystemModel;
    using NationalInstruments.SourceModel;
    using NationalInstruments.SystemModel;
    using NationalInstruments.SystemManagement;

    /// <summary>
    /// The *LocalName strings are passed as catalog item names and used as the local parts of the
    /// XName fields further down, so changing a string also changes the matching XName.
    /// </summary>
    public static class FlexRioCatalogConstants
    {
        /// <summary>
        /// Expand Name used when exporting  PXI-7951R
        /// </summary>
        public const string Fpga7951RLocalName = "PXI-7951R";
        /// <summary>
        /// Expand Name used when exporting  PXI-7952R
        /// </summary>
        public const string Fpga7952RLocalName = "PXI-7952R";
        /// <summary>
        /// Expand Name used when exporting  PXI-7953R
        /// </summary>
        public const string Fpga7953RLocalName = "PXI-7953R";
        /// <summary>
        /// Expand Name used when exporting  PXI-7954R
        /// </summary>
        public const string Fpga7954RLocalName = "PXI-7954R";
        /// <summary>
        /// Expand Name used when exporting  PXIe-7961R
        /// </summary>
        public const string Fpga7961RLocalName = "PXIe-7961R";
        /// <summary>
        /// Expand Name used when exporting  PXIe-7962R
        /// </summary>
        public const string Fpga7962RLocalName = "PXIe-7962R";
        /// <summary>
        /// Expand Name used when exporting  PXIe-7965R
        /// </summary>
        public const string Fpga7965RLocalName = "PXIe-7965R";
        /// <summary>
        /// Expand Name used when exporting  PXIe-7966R
        /// </summary>
        public const string Fpga7966RLocalName = "PXIe-7966R";
        /// <summary>
        /// Expand Name used when exporting  PXIe-7971R
        /// </summary>
        public const string Fpga7971RLocalName = "PXIe-7971R";
        /// <summary>
        /// Expand Name used when exporting  PXIe-7972R
        /// </summary>
        public const string Fpga7972RLocalName = "PXIe-7972R";
        /// <summary>
        /// Expand Name used when exporting  PXIe-7975R
        /// </summary>
        public const string Fpga7975RLocalName = "PXIe-7975R";
        /// <summary>
        /// Expand Name used when exporting  PXIe-7976R
        /// </summary>
        public const string Fpga7976RLocalName = "PXIe-7976R";
        /// <summary>
        /// Expand Name used when exporting  PXIe-656932
        /// </summary>
        public const string Fpga656932LocalName = "PXIe-656932";
        /// <summary>
        /// Expand Name used when exporting  PXIe-656964
        /// </summary>
        public const string Fpga656964LocalName = "PXIe-656964";
        /// <summary>
        /// Expand Name used when exporting  Socket for FlexRIO-IOModule
        /// </summary>
        public const string FamSocketVirtex5 = "FlexRIO-IOModule";
        /// <summary>
        /// Expand Name used when exporting  Socket for FlexRIO-K7IOModule
        /// </summary>
        public const string FamSocketKintex7 = "FlexRIO-K7IOModule";
        /// <summary>
        /// Expand Name used when exporting  5771 FAM for Kintex-7
        /// </summary>
        public const string Fam5771Kintex7 = "NI_5771_K7";
        /// <summary>
        /// Expand Name used when exporting  5772-01 FAM for Kintex-7
        /// </summary>
        public const string Fam5772OneKintex7 = "NI_5772_01_K7";
        /// <summary>
        /// Expand Name used when exporting  5772-02 FAM for Kintex-7
        /// </summary>
        public const string Fam5772TwoKintex7 = "NI_5772_02_K7";
        /// <summary>
        /// Expand Name used when exporting  5782 FAM for Kintex-7
        /// </summary>
        public const string Fam5782Kintex7 = "NI_5782_K7";
        /// <summary>
        /// Expand Name used when exporting  5791 FAM for Kintex-7
        /// </summary>
        public const string Fam5791Kintex7 = "NI_5791_K7";
        /// <summary>
        /// Expand Name used when exporting  5792 FAM for Kintex-7
        /// </summary>
        public const string Fam5792Kintex7 = "NI_5792_K7";
        /// <summary>
        /// Expand Name used when exporting  5793 FAM for Kintex-7
        /// </summary>
        public const string Fam5793Kintex7 = "NI_5793_K7";
        /// <summary>
        /// Expand Name used when exporting CLIP for 5771 DC-coupled default clips.
        /// </summary>
        public const string Clip5771DefaultKintex7 = "NI_5771_Default_K7";
        /// <summary>
        /// Expand Name used when exporting CLIP for 5772 AC-coupled default clips.
        /// </summary>
        public const string Clip5772OneDefaultKintex7 = "NI_5772_01_AC_K7";
        /// <summary>
        /// Expand Name used when exporting CLIP for 5772 AC-coupled Use External SampleClk Synch clips.
        /// </summary>
        public const string Clip5772OneExtSampleSynchClockKintex7 = "NI_5772_01_AC_ExtSampleSynchClk_K7";
        /// <summary>
        /// Expand Name used when exporting CLIP for 5772 AC-coupled Use Synchronization Reference Clock clips.
        /// </summary>
        public const string Clip5772OneSynchRefClockKintex7 = "NI_5772_01_AC_SynchRefClk_K7";
        /// <summary>
        /// Expand Name used when exporting CLIP for 5772 DC-coupled default clips.
        /// </summary>
        public const string Clip5772TwoDefaultKintex7 = "NI_5772_02_DC_K7";
        /// <summary>
        /// Expand Name used when exporting CLIP for 5772 DC-coupled Use External SampleClk Synch clips.
        /// </summary>
        public const string Clip5772TwoExtSampleSynchClockKintex7 = "NI_5772_02_DC_ExtSampleSynchClk_K7";
        /// <summary>
        /// Expand Name used when exporting CLIP for 5772 DC-coupled Use Synchronization Reference Clock clips.
        /// </summary>
        public const string Clip5772TwoSynchRefClockKintex7 = "NI_5772_02_DC_SynchRefClk_K7";
        /// <summary>
        /// Expand Name used when exporting CLIP for 5782 Multisample clip.
        /// </summary>
        public const string Clip5782MultipleSampleKintex7 = "NI_5782_MultiSample_K7";
        /// <summary>
        /// Expand Name used when exporting CLIP for 5782 Single Sample clip.
        /// </summary>
        public const string Clip5782SingleSampleKintex7 = "NI_5782_SingleSample_K7";
        /// <summary>
        /// Expand Name used when exporting CLIP for 5791 default clip.
        /// </summary>
        public const string Clip5791DefaultKintex7 = "NI_5791_Default_K7";
        /// <summary>
        /// Expand Name used when exporting CLIP for 5792 default clip.
        /// </summary>
        public const string Clip5792DefaultKintex7 = "NI_5792_Default_K7";
        /// <summary>
        /// Expand Name used when exporting CLIP for 5792 Multi-Sample clip.
        /// </summary>
        public const string Clip5792MultipleSampleKintex7 = "NI_5792_MultiSample_K7";
        /// <summary>
        /// Expand Name used when exporting CLIP for 5793 default clip.
        /// </summary>
        public const string Clip5793DefaultKintex7 = "NI_5793_Default_K7";
        /// <summary>
        /// Expand Name used when exporting CLIP for 5793 Multi-Sample clip.
        /// </summary>
        public const string Clip5793MultipleSampleKintex7 = "NI_5793_MultiSample_K7";

        /// <summary>
        /// Both the alias and the default alias of every FlexRIO module.
        /// </summary>
        public const string FlexRioAliasName = "PXI FlexRIO FPGA Module";

        /// <summary>
        /// Short names are stored as the ModelName symbol of the built module; the two 6569 entries
        /// carry different part suffixes in parentheses.
        /// </summary>
        public const string Pxie7971ShortName = "NI PXIe-7971R";
        public const string Pxie7972ShortName = "NI PXIe-7972R";
        public const string Pxie7975ShortName = "NI PXIe-7975R";
        public const string Pxie7976ShortName = "NI PXIe-7976R";
        public const string Pxie656932ShortName = "NI PXIe-6569 (KU035)";
        public const string Pxie656964ShortName = "NI PXIe-6569 (KU060)";

        /// <summary>
        /// Display-category strings for the accessory kind; their consumers are not among the types
        /// here.
        /// </summary>
        public const string FamAliasName = "Adapter Module";
        public const string FamTransceiver = "Transceiver";
        public const string FamTransmitter = "Transmitter";
        public const string FamReceiver = "Receiver";
        public const string FamDigitizer = "Digitizer";
        public const string FamDigital = "Digital IO";

        /// <summary>
        /// Each catalog item's public Name field points at one of these XNames, so a catalog item
        /// and its constants must change together.
        /// </summary>
        public static readonly XName Fpga7971R = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName(Fpga7971RLocalName);
        public static readonly XName Fpga7972R = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName(Fpga7972RLocalName);
        public static readonly XName Fpga7975R = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName(Fpga7975RLocalName);
        public static readonly XName Fpga7976R = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName(Fpga7976RLocalName);
        public static readonly XName Fpga656932 = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName(Fpga656932LocalName);
        public static readonly XName Fpga656964 = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName(Fpga656964LocalName);

        /// <summary>
        /// Only the two Clip5782 names, and among the adapter names only the seven Fam* names, get
        /// XName counterparts; the other clip strings exist only as plain local names.
        /// </summary>
        public static readonly XName Clip5782MultipleSampleKintex7XName = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName(Clip5782MultipleSampleKintex7);
        public static readonly XName Clip5782SingleSampleKintex7XName = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName(Clip5782SingleSampleKintex7);

        public static readonly XName Fam5782Kintex7XName = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName(Fam5782Kintex7);
        public static readonly XName Fam5791Kintex7XName = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName(Fam5791Kintex7);
        public static readonly XName Fam5771Kintex7XName = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName(Fam5771Kintex7);
        public static readonly XName Fam5772OneKintex7XName = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName(Fam5772OneKintex7);
        public static readonly XName Fam5772TwoKintex7XName = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName(Fam5772TwoKintex7);
        public static readonly XName Fam5792Kintex7XName = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName(Fam5792Kintex7);
        public static readonly XName Fam5793Kintex7XName = FlexRioSystemModelNamespaceSchema.XmlNamespace.GetName(Fam5793Kintex7);
    }

    /// <summary>
    /// Export attributes register this type with the catalog and attach a hardware identifier
    /// triple and a link to the connector catalog item; Build delegates to
    /// BuildFlexRioModuleWithFam, so the entry receives a FamSlot subprocess.
    /// </summary>
    [ExportItemToCatalog(typeof(Pxie7971RCatalogItem))]
    [WithHardwareIdentifierMetadata(1, 4243, 30389)]
    [WithModuleMetadata(typeof(PxiePeripheralConnectorCatalogItem))]
    public class Pxie7971RCatalogItem : ICatalogItemExport<FlexRioFamModuleKind>
    {
        /// <summary>
        /// Passed as the catalog item name; it is the same string as the local part of Name below.
        /// </summary>
        const string LocalName = FlexRioCatalogConstants.Fpga7971RLocalName;
        public static readonly XName Name = FlexRioCatalogConstants.Fpga7971R;

        public void Build(ICatalogItemBuilder builder)
        {
            var helper = new FlexRioCatalogBuilderHelper();
            helper.BuildFlexRioModuleWithFam(builder, LocalName, FlexRioCatalogConstants.Pxie7971ShortName);
        }
    }

    /// <summary>
    /// Same shape as Pxie7971RCatalogItem; only the constants and the third hardware identifier
    /// value differ.
    /// </summary>
    [ExportItemToCatalog(typeof(Pxie7972RCatalogItem))]
    [WithHardwareIdentifierMetadata(1, 4243, 30390)]
    [WithModuleMetadata(typeof(PxiePeripheralConnectorCatalogItem))]
    public class Pxie7972RCatalogItem : ICatalogItemExport<FlexRioFamModuleKind>
    {
        const string LocalName = FlexRioCatalogConstants.Fpga7972RLocalName;
        public static readonly XName Name = FlexRioCatalogConstants.Fpga7972R;

        public void Build(ICatalogItemBuilder builder)
        {
            var helper = new FlexRioCatalogBuilderHelper();
            helper.BuildFlexRioModuleWithFam(builder, LocalName, FlexRioCatalogConstants.Pxie7972ShortName);
        }
    }
    
    /// <summary>
    /// Same shape as Pxie7971RCatalogItem, with its own constants and hardware identifier.
    /// </summary>
    [ExportItemToCatalog(typeof(Pxie7975RCatalogItem))]
    [WithHardwareIdentifierMetadata(1, 4243, 30391)]
    [WithModuleMetadata(typeof(PxiePeripheralConnectorCatalogItem))]
    public class Pxie7975RCatalogItem : ICatalogItemExport<FlexRioFamModuleKind>
    {
        const string LocalName = FlexRioCatalogConstants.Fpga7975RLocalName;
        public static readonly XName Name = FlexRioCatalogConstants.Fpga7975R;

        public void Build(ICatalogItemBuilder builder)
        {
            var helper = new FlexRioCatalogBuilderHelper();
            helper.BuildFlexRioModuleWithFam(builder, LocalName, FlexRioCatalogConstants.Pxie7975ShortName);
        }
    }

    /// <summary>
    /// Same shape as Pxie7971RCatalogItem, with its own constants and hardware identifier.
    /// </summary>
    [ExportItemToCatalog(typeof(Pxie7976RCatalogItem))]
    [WithHardwareIdentifierMetadata(1, 4243, 30583)]
    [WithModuleMetadata(typeof(PxiePeripheralConnectorCatalogItem))]
    public class Pxie7976RCatalogItem : ICatalogItemExport<FlexRioFamModuleKind>
    {
        const string LocalName = FlexRioCatalogConstants.Fpga7976RLocalName;
        public static readonly XName Name = FlexRioCatalogConstants.Fpga7976R;

        public void Build(ICatalogItemBuilder builder)
        {
            var helper = new FlexRioCatalogBuilderHelper();
            helper.BuildFlexRioModuleWithFam(builder, LocalName, FlexRioCatalogConstants.Pxie7976ShortName);
        }
    }

    /// <summary>
    /// Declared for FlexRioDigitalModuleKind and built with BuildFlexRioDigitalModule, so this
    /// entry has no FamSlot subprocess and gets the self-test modes value instead.
    /// </summary>
    [ExportItemToCatalog(typeof(Pxie656932CatalogItem))]
    [WithHardwareIdentifierMetadata(1, 4243, 31279)]
    [WithModuleMetadata(typeof(PxiePeripheralConnectorCatalogItem))]
    public class Pxie656932CatalogItem : ICatalogItemExport<FlexRioDigitalModuleKind>
    {
        const string LocalName = FlexRioCatalogConstants.Fpga656932LocalName;
        public static readonly XName Name = FlexRioCatalogConstants.Fpga656932;

        public void Build(ICatalogItemBuilder builder)
        {
            var helper = new FlexRioCatalogBuilderHelper();
            helper.BuildFlexRioDigitalModule(builder, LocalName, FlexRioCatalogConstants.Pxie656932ShortName);
        }
    }

    /// <summary>
    /// Same shape as Pxie656932CatalogItem; only the constants and the third hardware identifier
    /// value differ.
    /// </summary>
    [ExportItemToCatalog(typeof(Pxie656964CatalogItem))]
    [WithHardwareIdentifierMetadata(1, 4243, 31280)]
    [WithModuleMetadata(typeof(PxiePeripheralConnectorCatalogItem))]
    public class Pxie656964CatalogItem : ICatalogItemExport<FlexRioDigitalModuleKind>
    {
        const string LocalName = FlexRioCatalogConstants.Fpga656964LocalName;
        public static readonly XName Name = FlexRioCatalogConstants.Fpga656964;

        public void Build(ICatalogItemBuilder builder)
        {
            var helper = new FlexRioCatalogBuilderHelper();
            helper.BuildFlexRioDigitalModule(builder, LocalName, FlexRioCatalogConstants.Pxie656964ShortName);
        }
    }
}

namespace NationalInstruments.FlexRio.SystemDesign.SystemModel
{
    using System.Collections.Generic;
    using System.Xml.Linq;
    using NationalInstruments.FlexRio.SystemDesign.Resources;
    using NationalInstruments.Pxi.SystemModel;
    using NationalInstruments.SourceModel;
    using NationalInstruments.SystemModel;

    public static class FlexRioEnumerationsExtensions
    {
        /// <summary>
        /// Maps each known family to its localized text; the default branch returns the enum
        /// member's own name, so a value outside the listed cases still yields readable text
        /// instead of throwing.
        /// </summary>
        public static string ToLocalizedString(this FpgaFamilyType type)
        {
            switch (type)
            {
                case FpgaFamilyType.Unknown:
                    return LocalizedStrings.FpgaFamilyUnknown;
                case FpgaFamilyType.Virtex5:
                    return LocalizedStrings.Virtex5;
                case FpgaFamilyType.Kintex7:
                    return LocalizedStrings.Kintex7;
                case FpgaFamilyType.KintexUltraScale:
                    return LocalizedStrings.KintexUltraScale;
                case FpgaFamilyType.KintexUltraScalePlus:
                    return LocalizedStrings.KintexUltraScalePlus;
                case FpgaFamilyType.VirtexUltraScalePlus:
                    return LocalizedStrings.VirtexUltraScalePlus;
                default:
                    return type.ToString();
            }
        }
    }

    /// <summary>
    /// Kind for the accessory placed in a module's FamSlot; FlexRioCatalogBuilderHelper.BuildFam
    /// creates root processes of this kind, and the service builder registers validation against
    /// it.
    /// </summary>
    [ExportKind(typeof(FamKind))]
    public class FamKind : AccessoryKind
    {
        public static readonly KindName Name = KindName.Get("Process.Fam", FlexRioSystemModelNamespaceSchema.XmlNamespaceName);
    }

    /// <summary>
    /// Kind of the slot subprocess that BuildFlexRioModuleWithFam adds to each module of
    /// FlexRioFamModuleKind.
    /// </summary>
    [ExportKind(typeof(FamAccessorySlotKind))]
    public class FamAccessorySlotKind : AccessorySlotKind
    {
        public static readonly KindName Name = KindName.Get("Process.FamSlot", FlexRioSystemModelNamespaceSchema.XmlNamespaceName);
    }

    /// <summary>
    /// Common base of the two FlexRio module kinds below; each kind name is a distinct "Process.*"
    /// local name in the schema namespace.
    /// </summary>
    [ExportKind(typeof(FlexRioPxiModuleKind))]
    public class FlexRioPxiModuleKind : PxiModuleKind
    {
        public static readonly KindName Name = KindName.Get("Process.FlexRioPxiModule", FlexRioSystemModelNamespaceSchema.XmlNamespaceName);
    }

    /// <summary>
    /// Kind used by modules that take an accessory; catalog items declared with it build through
    /// BuildFlexRioModuleWithFam.
    /// </summary>
    [ExportKind(typeof(FlexRioFamModuleKind))]
    public class FlexRioFamModuleKind : FlexRioPxiModuleKind
    {
        public static readonly KindName Name = KindName.Get("Process.FlexRioFamModule", FlexRioSystemModelNamespaceSchema.XmlNamespaceName);
    }

    /// <summary>
    /// Kind used by modules without an accessory slot; catalog items declared with it build through
    /// BuildFlexRioDigitalModule.
    /// </summary>
    [ExportKind(typeof(FlexRioDigitalModuleKind))]
    public class FlexRioDigitalModuleKind : FlexRioPxiModuleKind
    {
        public static readonly KindName Name = KindName.Get("Process.FlexRioDigitalModule", FlexRioSystemModelNamespaceSchema.XmlNamespaceName);
    }

    [ExportSymbols(FlexRioSystemModelNamespaceSchema.XmlNamespaceName)]
    public sealed class FlexRioSymbols : SymbolsExport
    {
        /// <summary>
        /// The namespace string converts implicitly to an XNamespace; it is the same namespace as
        /// FlexRioSystemModelNamespaceSchema.XmlNamespace.
        /// </summary>
        static readonly XNamespace _xmlNamespace = FlexRioSystemModelNamespaceSchema.XmlNamespaceName;

        /// <summary>
        /// Marked non-persistent, so the resource name is held at run time on a process but is not
        /// written out with the document.
        /// </summary>
        public static readonly DynamicPropertySymbol<string> ResourceName = DynamicPropertySymbol
           .CreateBuilder<string>("Process.ResourceName", _xmlNamespace)
           .AsNonPersistent()
           .ToSymbol();

        /// <summary>
        /// Non-persistent like ResourceName and also marked non-semantic; its value is an
        /// FpgaFamilyType, which ToLocalizedString turns into display text.
        /// </summary>
        public static readonly DynamicPropertySymbol<FpgaFamilyType> FpgaFamily = DynamicPropertySymbol
           .CreateBuilder<FpgaFamilyType>("Process.FpgaFamily", _xmlNamespace)
           .AsNonPersistent()
           .AsNonSemantic()
           .ToSymbol();
    }
}

namespace NationalInstruments.FlexRio.SystemDesign.SystemModel
{
    using System.ComponentModel.Composition;
    using System.Xml.Linq;
    using NationalInstruments.DynamicProperties;
    using NationalInstruments.FlexRio.SystemDesign.Resources;
    using NationalInstruments.SourceModel.Persistence;
    using NationalInstruments.SystemManagement;

    /// <summary>
    /// The attribute registers the schema under the same namespace and version constants declared
    /// below; the Shared creation policy makes the composition container hand out one instance.
    /// </summary>
    [ParsableNamespaceSchema(XmlNamespaceName, CurrentVersion)]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class FlexRioSystemModelNamespaceSchema : NamespaceSchema
    {
        /// <summary>
        /// Every XName, KindName and symbol in this plug-in is built from this string, so changing
        /// it changes the identity of everything already stored under it.
        /// </summary>
        public const string XmlNamespaceName = "http://www.ni.com/SystemDesigner/FlexRio/SystemModel";
        public const string CurrentVersion = "4.7.0f0";

        public static readonly XNamespace XmlNamespace = XNamespace.Get(XmlNamespaceName);

        public FlexRioSystemModelNamespaceSchema()
            : base(typeof(FlexRioSystemModelNamespaceSchema).Assembly)
        {
            // CurrentVersion is parsed both here and in the attribute above; the oldest compatible
            // version is parsed from its own literal, which is a separate value from
            // CurrentVersion.
            Version = VersionExtensions.Parse(CurrentVersion);
            OldestCompatibleVersion = VersionExtensions.Parse("4.7.0d0");
        }

        /// <summary>
        /// Display name of the feature set, taken from localized resources rather than from a
        /// constant.
        /// </summary>
        public override string FeatureSetName
        {
            get
            {
                return LocalizedStrings.FlexRIOFeatureSetName;
            }
        }

        /// <summary>
        /// Returns the same constant that the attribute and XmlNamespace use, so the three stay
        /// identical.
        /// </summary>
        public override string NamespaceName
        {
            get
            {
                return XmlNamespaceName;
            }
        }
    }
}

namespace NationalInstruments.FlexRio.SystemDesign.SystemModel
{
    using System.ComponentModel.Composition;
    using NationalInstruments.SourceModel;
    using NationalInstruments.SystemManagement;
    using NationalInstruments.SystemModel;

    /// <summary>
    /// Discovered through the attribute for the schema namespace; the Shared creation policy gives
    /// one builder per container, and Build registers services for FamKind only.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ProcessServiceBuilder(FlexRioSystemModelNamespaceSchema.XmlNamespaceName)]
    class FlexRioSystemModelServiceBuilder : IProcessServiceBuilder
    {
        /// <summary>
        /// Anchored at both ends, so it matches only when the whole name contains none of comma,
        /// colon or semicolon; for example "Adapter Module" and the empty string match, while "a,b"
        /// does not.
        /// </summary>
        internal const string FamInvalidCharactersRegex = "^[^,:;]*$";
        /// <summary>
        /// Lists the same three characters the regular expression excludes; the two constants must
        /// be changed together or the checked set and the listed set will differ.
        /// </summary>
        internal const string FamInvalidCharacters = ",:;";

        public void Build(IProcessServiceBuilderHelper helper)
        {
            // Both values go to the name validation service for FamKind processes, one as the
            // pattern a name must match and the other as the excluded character set.
            helper.RegisterService<IValidateNameService, FamKind>(new CheckForInvalidCharactersService(FamInvalidCharactersRegex,FamInvalidCharacters));
            // Adds contract validation of the AliasName symbol for FamKind processes, the symbol
            // BuildFam sets to the caller's alias.
            helper.RegisterService<ValidationService, FamKind>(new SymbolContractValidationService(
                Symbols.AliasName));
        }
    }
}
