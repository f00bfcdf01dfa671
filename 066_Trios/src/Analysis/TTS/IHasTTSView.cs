/*
 * Internal contract that exposes an ITTSView through its TTS property.
 */
namespace Trios.Analysis.TTS
{
    internal interface IHasTTSView
    {
        ITTSView TTS { get; }
    }
}
