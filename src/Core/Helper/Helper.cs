// Imported by SuperRummyService; nothing in it is used.
namespace Assets.Core.Helper
{
}
