// Imported by MoveView, TrashView, TileViewMediator and TileContainerViewMediator; nothing in it is used.
namespace Assets.Game.Scripts.Controler
{
}
