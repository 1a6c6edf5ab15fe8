/*
 * Declares loading, saving and clearing of a saved game; Load returns a bool.
 */
namespace Assets.Game.Scripts.SuperRummyService.Services.Interfaces
{
  public interface ISaveGameService
  {
    bool Load();

    void Save();

    void Clear();
  }
}
