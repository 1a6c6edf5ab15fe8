/*
 * Value object pairing the push player id and token sent with the ids-available signal.
 */
namespace Assets.Core.OneSignalService.Services.VOs
{
    public class IdsAvailableVO
    {
        public string Id;
        public string Token;
    }
}
