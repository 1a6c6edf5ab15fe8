// Imported by the game views and mediators; nothing in it is used.
namespace Assets.Game.Scripts.Utils
{
}
