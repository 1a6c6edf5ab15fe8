// Imported by GridView; nothing in it is used.
namespace Assets.Game.Scripts.SuperRummyService.Interfaces
{
}
