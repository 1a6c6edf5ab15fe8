using System.IO;

// Assets.NGettext's catalog, over the real NGettext package's: reads a compiled .mo file.
namespace Assets.NGettext
{
    public class Catalog : global::NGettext.Catalog, ICatalog
    {
        public Catalog(Stream moStream) : base(moStream)
        {
        }
    }
}
