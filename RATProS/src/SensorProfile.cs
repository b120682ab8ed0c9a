/*
 * Interfaces for profile pages that can relocalize, reload from settings and report their sensor.
 */
using Zalvazo.RATPro;

namespace RATProS
{
    internal interface IProfileSetting
    {
        void ApplyLocalizationStrings();

        void LoadFromSettings();
    }

    internal interface ISensorProfile : IProfileSetting
    {
        RatProInterface.SupportedSensors SensorId { get; }
    }
}
