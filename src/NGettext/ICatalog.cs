// Assets.NGettext's catalog interface, over the real NGettext package's.
namespace Assets.NGettext
{
    public interface ICatalog : global::NGettext.ICatalog
    {
    }
}
