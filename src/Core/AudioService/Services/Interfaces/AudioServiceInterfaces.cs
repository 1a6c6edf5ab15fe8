// Imported by several Main views; the audio service's API is its signals and IAudioModel.
namespace Assets.Core.AudioService.Services.Interfaces
{
}
