/*
 * Defines read-only text commands that show a FlexRio device's resource name and FPGA family, and
 * places them in the device details group of the configuration pane, after the status button
 * content. The resource name row appears only when that symbol holds a value; the FPGA family row
 * is always added.
 */
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.FlexRio.SystemDesign.Resources;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemModel;

namespace NationalInstruments.FlexRio.SystemDesign.SystemDiagram
{
    internal class FlexRioDeviceCommandContentService : CommandContentService
    {
        /// <summary>
        /// Weight 0.11 is the base that the FPGA family command's weight is derived from.
        /// </summary>
        internal static readonly ICommandEx ResourceNameCommand = new TextCommandBuilder()
            .WithLabelTitle(LocalizedStrings.ResourceNameTitle)
            .WithUniqueId("FlexRio", "DisplayResourceNameCommand")
            .WithWeight(.11)
            .WithDiscoveryContentPreferred()
            .WithReadOnlySymbol(FlexRioSymbols.ResourceName)
            .ToCommand();

        /// <summary>
        /// Weight is derived as 0.11 + 0.01 = 0.12, so it stays just above the resource name's
        /// weight if that changes; the enum value is displayed through its localized string.
        /// </summary>
        internal static readonly ICommandEx FpgaFamilyCommand = new TextCommandBuilder()
            .WithLabelTitle(LocalizedStrings.FpgaFamily)
            .WithUniqueId("FlexRio", "FpgaFamily")
            .WithWeight(ResourceNameCommand.Weight + 0.01)
            .WithDiscoveryContentRequired()
            .WithReadOnlySymbol<FpgaFamilyType>(FlexRioSymbols.FpgaFamily, 
                v => v.ToLocalizedString())
            .ToCommand();



        protected override void CreateConfigurationPaneCommandContentCore(ICommandPresentationContext context, ISystemModelContent content)
        {
            using (context.AddConfigurationPaneContent())
            {
                context.AddStatusButtonContent(content, MonitorDataTypes.FlexRioModule);

                using (context.AddGroup(DeviceDetailsCommands.Group, CategoryLayoutFactory.ForConfigurationPane))
                {
                    // Leaves the row out when discovery has set no resource name.
                    if (content.IsValueSet(FlexRioSymbols.ResourceName))
                    {
                        context.Add(ResourceNameCommand, StaticTextFactory.ForConfigurationPane);
                    }

                    context.Add(FpgaFamilyCommand, StaticTextFactory.ForConfigurationPane);

                }
            }
        }
    }
}
