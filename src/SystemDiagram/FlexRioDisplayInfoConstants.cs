namespace NationalInstruments.FlexRio.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Contains icon URIs used to display FlexRIO hardware.
    /// </summary>
    public static class FlexRioDisplayInfoConstants
    {
        /// <summary>
        /// Fpga K7 Small Icon
        ///  </summary>
        public const string FpgaK7SmallIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_FPGA16x16.xml";
        
        /// <summary>
        /// Fpga K7 Palette Icon
        ///  </summary>
        public const string FpgaK7PaletteIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_FPGA40x40.xml";

        /// <summary>
        /// Fpga K7 Parts View Icon
        ///  </summary>
        public const string FpgaK7PartsViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/PartsView_FPGA24x24.xml";

        /// <summary>
        /// Digitizer Palette Icon
        ///  </summary>
        public const string FamDigitizerPaletteIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_Digitizer40x40.xml";

        /// <summary>
        /// Digitizer Parts View Icon
        ///  </summary>
        public const string FamDigitizerPartsViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/PartsView_Digitizer24x24.xml";

        /// <summary>
        /// Transceiver Palette Icon
        ///  </summary>
        public const string FamTransceiverPaletteIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_Transceiver40x40.xml";

        /// <summary>
        /// Transceiver Parts View Icon
        ///  </summary>
        public const string FamTransceiverPartsViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/PartsView_Transceiver24x24.xml";

        /// <summary>
        /// Receiver Palette Icon
        ///  </summary>
        public const string FamReceiverPaletteIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_Receiver40x40.xml";

        /// <summary>
        /// Receiver Parts View Icon
        ///  </summary>
        public const string FamReceiverPartsViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/PartsView_Receiver24x24.xml";

        /// <summary>
        /// Transmitter Palette Icon
        ///  </summary>
        public const string FamTransmitterPaletteIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_Transmitter40x40.xml";

        /// <summary>
        /// Transmitter Parts View Icon
        ///  </summary>
        public const string FamTransmitterPartsViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/PartsView_Transmitter24x24.xml";
    }
}
