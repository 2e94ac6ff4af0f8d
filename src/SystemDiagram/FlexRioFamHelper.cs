/*
 * Reads FlexRIO adapter module description files into detail objects. These files hold bracketed
 * section headers followed by key=value lines. The file also maps module IDs and model names to
 * FAM names, resource keys, icons and catalog categories, and renders VHDL package source made of
 * constants. FlexRioFamParser loads the whole file into per-section dictionaries in its
 * constructor, so GetValue and GetFlexRioFamDetailsKintex7 only read memory afterwards. For the
 * VHDL text, the abstract generator fills the shared template in ToString and calls
 * AdditionalPackageConstants so that a subclass can insert its own constant lines.
 */
using NationalInstruments.Core.IO;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace NationalInstruments.FlexRio.SystemDesign.SystemDiagram
{
    // The exception that is thrown when the FAM details are not found
    [Serializable]
    public class FamInformationNotFoundException : Exception
    {
        public FamInformationNotFoundException()
        {
        }

        public FamInformationNotFoundException(string message)
            : base(message)
        {
        }

        public FamInformationNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor that lets the exception be rebuilt from SerializationInfo. The
        /// parser throws this type when reading the file raises an IOException.
        /// </summary>
        protected FamInformationNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    // Common FlexRIO FAM Details
    public class FlexRioFamDetails
    {
        /// <summary>
        /// Read as an integer from the Common section, as is OldestCompatibleVersion.
        /// </summary>
        public int FormatVersion { get; set; }
        public int OldestCompatibleVersion { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Held without any 0x prefix, the same form as the keys of the ID-to-name map used by
        /// GetFamName.
        /// </summary>
        public string IoModuleId { get; set; }
        /// <summary>
        /// Split on commas after all whitespace is removed, so "A, B" becomes "A" and "B", and an
        /// empty value becomes a single empty string.
        /// </summary>
        public IEnumerable<string> CompatibleCLIPSockets { get; set; }
        /// <summary>
        /// This field and the two sync clock fields are filled only by GetFlexRioFamDetailsKintex7,
        /// not by the common reader.
        /// </summary>
        public string DefaultClip { get; set; }
        public string IoModuleSyncClock { get; set; }
        public string IoModuleSyncClockSource { get; set; }
    }

    // Additional information for Kintex-7 FlexRIO FAMs
    public class FlexRioFamDetailsKintex7 : FlexRioFamDetails
    {
        /// <summary>
        /// Kept as text rather than parsed as a number, and set to "3.3" when the key is absent.
        /// </summary>
        public string VccoLevel { get; set; }

        public int Fam33Stage { get; set; }

        public int Fam12Stage { get; set; }

        public int FamVccoStage { get; set; }

        /// <summary>
        /// When the key is absent, Stage0Delay defaults to 10, Fam33Stage to 1 and every other
        /// integer field here to 0.
        /// </summary>
        public int Stage0Delay { get; set; }

        public int Stage1Delay { get; set; }

        public int Stage2Delay { get; set; }
    }

    /// <summary>
    /// The static methods share only the read-only ID-to-name map, so they need no setup and no
    /// call order.
    /// </summary>
    internal static class FlexRioFamHelper
    {
        // Maps IO module IDs to FAM names
        static private readonly Dictionary<string, string> _famMapping = new Dictionary<string, string>()
        {
            // 7966-K7
            { "10937574", "NI_5771_K7" },
            // 7976-K7
            { "10937647", "NI_5772_01_K7" },
            { "109376D5", "NI_5772_02_K7" },
            // 7975-K7
            { "109375BC", "NI_5782_K7" },
            // 7975R-K7
            { "1093765A", "NI_5791_K7" },
            { "1093765B", "NI_5792_K7" },
            { "1093765C", "NI_5793_K7" },

        };

        /// <summary>
        /// Gets the concatenation of the character suffix to the model ID along with the default display name.
        /// </summary>
        /// <param name="famModelName">Name of the fam model.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="shortName">The short name.</param>
        public static void GetFamResourceName(string famModelName, out string displayName, out string shortName)
        {
            // Takes the first run of four digits as the model number and everything after it as
            // the suffix. For "NI-5772-01" that is "5772" and "-01", which the next step strips to
            // "01", giving Fam577201DisplayName and Fam577201ShortName. With no four-digit run
            // both parts are empty, giving FamDisplayName and FamShortName.
            string famModelIdentifier = Regex.Match(famModelName, @"\d{4}").Value;
            string paletteItemMarketingModel = Regex.Match(famModelName, @"(?<=\d{4}).+$").Value;
            //Removing space, '-', '(' , ')', plus sign.
            paletteItemMarketingModel = Regex.Replace(paletteItemMarketingModel, @"\s+|-+|\(+|\)+", string.Empty);
            displayName = "Fam" + famModelIdentifier + paletteItemMarketingModel + "DisplayName";
            shortName = "Fam" + famModelIdentifier + paletteItemMarketingModel + "ShortName";
        }

        public static string GetFamName(string ioModuleId)
        {
            string output = null;
            // TryGetValue leaves output null for an unknown ID, so callers get null rather than an
            // exception. The lookup is case-sensitive, so hex letters must be upper case like the
            // map's keys.
            _famMapping.TryGetValue(ioModuleId, out output);
            return output;
        }

        public static string GetModuleType(string famModelName)
        {
            string partsIcon;
            string paletteIcon;
            // Same classification as GetModuleIcons, with the icon paths discarded.
            return GetModuleIcons(famModelName, out partsIcon, out paletteIcon);
        }

        public static string GetModuleIcons(string famModelName, out string partsIcon, out string paletteIcon)
        {
            // Digitizer icons are set first, so the final fallback and any branch that doesn't
            // override them report digitizer icons.
            partsIcon = FlexRioDisplayInfoConstants.FamDigitizerPartsViewIcon;
            paletteIcon = FlexRioDisplayInfoConstants.FamDigitizerPaletteIcon;
            // Order matters because every test is a substring match. "578" and "5791" come before
            // the broader "57", so "5782" is a transceiver and "5792" a receiver, while "5771"
            // only reaches the "57" branch and is a digitizer. Matching is ordinal and
            // case-sensitive.
            if (famModelName.Contains("578") || famModelName.Contains("5791"))
            {
                partsIcon = FlexRioDisplayInfoConstants.FamTransceiverPartsViewIcon;
                paletteIcon = FlexRioDisplayInfoConstants.FamTransceiverPaletteIcon;
                return FlexRioCatalogConstants.FamTransceiver;
            }
            else if (famModelName.Contains("5792"))
            {
                paletteIcon = FlexRioDisplayInfoConstants.FamReceiverPaletteIcon;
                partsIcon = FlexRioDisplayInfoConstants.FamReceiverPartsViewIcon;
                return FlexRioCatalogConstants.FamReceiver;
            }
            else if (famModelName.Contains("5793"))
            {
                paletteIcon = FlexRioDisplayInfoConstants.FamTransmitterPaletteIcon;
                partsIcon = FlexRioDisplayInfoConstants.FamTransmitterPartsViewIcon;
                return FlexRioCatalogConstants.FamTransmitter;
            }
            else if (famModelName.Contains("AT") || famModelName.Contains("57"))
            {
                paletteIcon = FlexRioDisplayInfoConstants.FamDigitizerPaletteIcon;
                partsIcon = FlexRioDisplayInfoConstants.FamDigitizerPartsViewIcon;
                return FlexRioCatalogConstants.FamDigitizer;
            }
            else if (famModelName.Contains("65"))
            {
                paletteIcon = FlexRioDisplayInfoConstants.FamDigitizerPaletteIcon;
                partsIcon = FlexRioDisplayInfoConstants.FamDigitizerPartsViewIcon;
                // Names containing "65" and none of the earlier patterns are classed as digital
                // but keep the digitizer icons.
                return FlexRioCatalogConstants.FamDigital;
            }
            // A name that matches no pattern falls back to the digitizer category.
            return FlexRioCatalogConstants.FamDigitizer;
        }

        // This is the class which gets the FlexRIO FAM information
        // given one of the valid FlexRIO FAMs
        internal class FlexRioFamParser
        {
            // This dictionary holds all the FAM properties read from an input FAM.
            private readonly Dictionary<string, Dictionary<string, string>> _content = new Dictionary<string, Dictionary<string, string>>();

            /// <summary>
            /// Initializes a new instance of the FlexRioFamParser class.
            /// </summary>
            /// <param name="filePath">FAM (Flex-RIO Adapter Module) file which contains the all the FlexRIO information.</param>
            internal FlexRioFamParser(string filePath)
            {
                // Points at the dictionary of the most recent non-constraint section, and key
                // lines are added to it. Key lines must therefore come after a section header.
                Dictionary<string, string> sectionDictionary = null;
                bool constraintSection = false;
                try
                {
                    using (StreamReader fileReader = LongPathFile.OpenText(filePath))
                    {
                        String line;
                        // Read  lines from the file until the end of file is reached.
                        while ((line = fileReader.ReadLine()) != null)
                        {
                            if (line.StartsWith("[", StringComparison.OrdinalIgnoreCase))
                            {
                                // A header ending in Constraints] starts a section that is not
                                // recorded. Its lines are skipped until the next header, so
                                // GetValue cannot look them up.
                                constraintSection = (line.EndsWith("Constraints]", StringComparison.OrdinalIgnoreCase));
                                if (!constraintSection)
                                {
                                    sectionDictionary = new Dictionary<string, string>();
                                    // The whole header line is the key, brackets included, with
                                    // its original case and spacing. A repeated header makes Add
                                    // throw ArgumentException, which propagates out of the
                                    // constructor.
                                    _content.Add(line, sectionDictionary);
                                }
                            }
                            else if (!string.IsNullOrEmpty(line) && !constraintSection)
                            {
                                // Splits at the first '=', so a value may itself contain '='.
                                // Lines without '=' are ignored.
                                int index = line.IndexOf('=');
                                if (index >= 0)
                                {
                                    // Keys are upper-cased so GetValue can match them regardless
                                    // of case. Neither key nor value is trimmed, so spaces around
                                    // '=' stay part of them. A key repeated within a section makes
                                    // Add throw ArgumentException.
                                    sectionDictionary.Add(line.Substring(0, index).ToUpperInvariant(), line.Substring(index + 1));
                                }
                            }
                        }
                    }
                }
                catch (System.IO.IOException)
                {
                    // Only I/O failures are wrapped into this exception. Other exceptions raised
                    // while parsing propagate unchanged.
                    throw new FamInformationNotFoundException("Failed to obtain FAM information from file:" + filePath);
                }
            }

            // Deserializes FAM details that are common to all families
            private void GetCommonFlexRioFamDetails(FlexRioFamDetails info)
            {
                // GetValue throws KeyNotFoundException if the file has no [Common] section. A
                // missing key gives null, which Convert.ToInt32 turns into 0, and a non-numeric
                // value throws FormatException.
                info.FormatVersion = Convert.ToInt32(GetValue("Common", "FormatVersion"), CultureInfo.InvariantCulture);
                info.OldestCompatibleVersion = Convert.ToInt32(GetValue("Common", "OldestCompatibleFormatVersion"), CultureInfo.InvariantCulture);
                info.Manufacturer = GetValue("Common", "Manufacturer");
                info.Model = GetValue("Common", "Model");
                info.Description = GetValue("Common", "Description");

                // CompatibleCLIPSockets and IOModuleID must be present. Unlike the text fields
                // above, a null here reaches Regex.Replace or StartsWith and throws.
                string sockets = GetValue("Common", "CompatibleCLIPSockets");
                sockets = Regex.Replace(sockets, @"\s+", string.Empty);
                info.CompatibleCLIPSockets = sockets.Split(',');

                string ioModuleId = GetValue("Common", "IOModuleID");
                // Strips a 0x or 0X prefix, so 0x109375BC is stored as 109375BC.
                if (ioModuleId.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                {
                    ioModuleId = ioModuleId.Substring(2);
                }
                info.IoModuleId = ioModuleId;
            }

            // Deserializes FAM details specific to the Kintex-7 family
            internal FlexRioFamDetailsKintex7 GetFlexRioFamDetailsKintex7()
            {
                var info = new FlexRioFamDetailsKintex7();
                // Fills the common fields first on the same object, then the Kintex-7 fields from
                // [FlexRIO-K7IOModule]. That section must exist, or GetValue throws
                // KeyNotFoundException.
                GetCommonFlexRioFamDetails(info);

                var ioModuleSyncClock = GetValue("FlexRIO-K7IOModule", "IoModSyncClock");
                // Each ?? supplies the default only when the key is absent. A key present with an
                // empty value yields an empty string instead.
                info.IoModuleSyncClock = ioModuleSyncClock ?? "SUPPORTED";

                var ioModuleSyncClockSource = GetValue("FlexRIO-K7IOModule", "IoModSyncClockSource");
                info.IoModuleSyncClockSource = ioModuleSyncClockSource ?? "NONE";

                var defaultClip = GetValue("FlexRIO-K7IOModule", "DefaultCLIP");
                info.DefaultClip = defaultClip ?? string.Empty;

                var vccoLevel = GetValue("FlexRIO-K7IOModule", "VccoLevel");
                info.VccoLevel = vccoLevel ?? "3.3";

                var fam3v3Stage = GetValue("FlexRIO-K7IOModule", "Fam3v3Stage");
                // For the integer fields, an empty or non-numeric value is not replaced by the
                // default, and Convert.ToInt32 throws FormatException. For example, "Fam3v3Stage="
                // throws, while a missing Fam3v3Stage gives 1.
                info.Fam33Stage = Convert.ToInt32(fam3v3Stage ?? "1", CultureInfo.InvariantCulture);

                var fam12vStage = GetValue("FlexRIO-K7IOModule", "Fam12vStage");
                info.Fam12Stage = Convert.ToInt32(fam12vStage ?? "0", CultureInfo.InvariantCulture);

                var stage0Delay = GetValue("FlexRIO-K7IOModule", "Stage0Delay");
                info.Stage0Delay = Convert.ToInt32(stage0Delay ?? "10", CultureInfo.InvariantCulture);

                var stage1Delay = GetValue("FlexRIO-K7IOModule", "Stage1Delay");
                info.Stage1Delay = Convert.ToInt32(stage1Delay ?? "0", CultureInfo.InvariantCulture);

                var stage2Delay = GetValue("FlexRIO-K7IOModule", "Stage2Delay");
                info.Stage2Delay = Convert.ToInt32(stage2Delay ?? "0", CultureInfo.InvariantCulture);

                var famVccoStage = GetValue("FlexRIO-K7IOModule", "FamVccoStage");
                info.FamVccoStage = Convert.ToInt32(famVccoStage ?? "0", CultureInfo.InvariantCulture);

                return info;
            }

            internal string GetValue(string section, string key)
            {
                // The section name is passed without brackets and matched case-sensitively against
                // the stored header lines, while the key is upper-cased to match how the
                // constructor stored it. An unknown section throws KeyNotFoundException, and an
                // unknown key returns null.
                section = "[" + section + "]";
                Dictionary<string, string> sectionValues = _content[section];
                string upperKey = key.ToUpperInvariant();
                if (sectionValues.ContainsKey(upperKey))
                {
                    return sectionValues[upperKey];
                }
                return null;
            }
        }

        /// <summary>
        /// Subclasses supply only AdditionalPackageConstants. Everything else in the template is
        /// filled here from the ID and clock name given to the constructor.
        /// </summary>
        internal abstract class FlexRioPackageGenerator
        {
            private string _clipId;
            private string _synchronousClock;

            /// <summary>
            /// Filled by string.Format with placeholders {0} to {3}. Doubled quotes in the verbatim
            /// string become single quotes in the output, and any literal brace added to this text
            /// would have to be doubled. kExpectedTbId is a 32-bit vector written in hex, so the ID
            /// should be eight hex digits.
            /// </summary>
            static private readonly String _pkgLvFpgaConstantTemplate =
                @"-------------------------------------------------------------------------------
--
-- File: PkgLvFpgaConst.vhd
-- Original Project: Puma 1.5
-- Date: 24 Jan 2008
--
-------------------------------------------------------------------------------
-- (c) 2008 Copyright National Instruments Corporation
-- All Rights Reserved
-- National Instruments Internal Information
-------------------------------------------------------------------------------
--
-- Purpose:
--  This file will be generated by LV FPGA to set constants required for
--  Puma 1.5 compilation.
--
-------------------------------------------------------------------------------

library ieee;
  use ieee.std_logic_1164.all;
  use ieee.numeric_std.all;

package PkgLvFpgaConst is

  -----------------------------------------------------------------------------
  -- LV FPGA generated constants
  -----------------------------------------------------------------------------

  constant kExpectedTbId   : std_logic_vector(31 downto 0) := X""{0}"";
  constant kExpectDumbTb   : std_logic := '0';
  constant kEnableTbClockSync : std_logic := '{1}';
  constant kTbClockSrcSel  : std_logic := '{2}';
{3}

end PkgLvFpgaConst;

package body PkgLvFpgaConst is
end PkgLvFpgaConst;
";

            protected abstract string AdditionalPackageConstants();

            internal FlexRioPackageGenerator(string clipId, string synchronousClock)
            {
                _clipId = clipId;
                _synchronousClock = synchronousClock;
            }

            public override string ToString()
            {
                // With a synchronous clock of "DStarA Clock", kEnableTbClockSync and
                // kTbClockSrcSel both become '1'. With a null or empty clock, both are '0'.
                return string.Format(
                    CultureInfo.InvariantCulture,
                    _pkgLvFpgaConstantTemplate,
                    _clipId,
                    string.IsNullOrEmpty(_synchronousClock) ? '0' : '1',
                    GetClockSourceSelectBit(_synchronousClock),
                    AdditionalPackageConstants());
            }

            private static string GetClockSourceSelectBit(string synchronousClock)
            {
                // Matching ignores case but needs the exact text, so a name with extra spaces
                // falls to the last branch just as null does.
                if (String.Compare(synchronousClock, "PXI Clk10 MHz Clock", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return "0";
                }
                else if (String.Compare(synchronousClock, "DStarA Clock", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return "1";
                }
                else // Default value is '0'.
                {
                    return "0";
                }
            }

            protected static string GetDACCodeFromVCCLevel(string vccLevel)
            {
                // Matches the exact text, so "1.50", " 1.2", the parser's default "3.3" and null
                // all reach the final branch.
                if (String.Compare(vccLevel, "1.2", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return "F0DE";
                }
                else if (String.Compare(vccLevel, "1.5", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return "CF8D";
                }
                else if (String.Compare(vccLevel, "1.8", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return "AE3D";
                }
                else if (String.Compare(vccLevel, "2.5", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return "6080";
                }
                else
                {
                    return "07A9";
                }
            }
        }

        /// <summary>
        /// Appends Kintex-7 stage, VCCO and delay constants to the base package text.
        /// </summary>
        internal class FlexRioKintex7PackageGenerator : FlexRioPackageGenerator
        {
            /// <summary>
            /// Placeholders follow the argument order in AdditionalPackageConstants, not the order
            /// of the fields. {0} is _vccoStage, {1} _stage12, {2} _stage33, {3} the level text,
            /// {4} its DAC code, and {5} to {7} the delays from stage 2 down to stage 0.
            /// </summary>
            static private readonly String _pkgLvFpgaConstantTemplate =
                @"
  constant kFamVccoStage : integer := {0};
  constant kFam12vStage : integer := {1};
  constant kFam3v3Stage : integer := {2};
  constant kVccoVoltage : string := ""{3}"";
  constant kBitstreamVcco : std_logic_vector(15 downto 0) := X""{4}"";
  constant kStage2Delay : natural := {5};
  constant kStage1Delay : natural := {6};
  constant kStage0Delay : natural := {7};";

            private string _vccoLevel;
            private string _vccoStage;
            private string _stage33;
            private string _stage12;
            private string _stage0Delay;
            private string _stage1Delay;
            private string _stage2Delay;

            /// <summary>
            /// The VCCO level appears twice: as the quoted string kVccoVoltage and, through
            /// GetDACCodeFromVCCLevel, as the 16-bit hex kBitstreamVcco.
            /// </summary>
            protected override string AdditionalPackageConstants()
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    _pkgLvFpgaConstantTemplate,
                    _vccoStage,
                    _stage12,
                    _stage33,
                    _vccoLevel,
                    GetDACCodeFromVCCLevel(_vccoLevel),
                    _stage2Delay,
                    _stage1Delay,
                    _stage0Delay);
            }

            /// <summary>
            /// The module ID becomes the base template's kExpectedTbId. The integers are turned
            /// into text once, here, using the invariant culture, so the VHDL output does not
            /// depend on the machine's locale.
            /// </summary>
            internal FlexRioKintex7PackageGenerator(FamMetadata famMetadata, string synchronousClock)
                : base(famMetadata.FamModuleId, synchronousClock)
            {
                _vccoLevel = famMetadata.VccoLevel;
                _vccoStage = famMetadata.VccoStage.ToString(CultureInfo.InvariantCulture);
                _stage33 = famMetadata.Stage33.ToString(CultureInfo.InvariantCulture);
                _stage12 = famMetadata.Stage12.ToString(CultureInfo.InvariantCulture);
                _stage0Delay = famMetadata.Stage0Delay.ToString(CultureInfo.InvariantCulture);
                _stage1Delay = famMetadata.Stage1Delay.ToString(CultureInfo.InvariantCulture);
                _stage2Delay = famMetadata.Stage2Delay.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
