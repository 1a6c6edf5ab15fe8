/*
 * Declares tile creation, one at a time or as an array of a given count, and joker creation with
 * or without a chosen color.
 */
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.VOs;

namespace Assets.Game.Scripts.SuperRummyService.Services.Interfaces
{
  public interface ITileGeneratorService
  {
    TileVO Generate();

    TileVO[] Generate(int count);

    TileVO GenerateJoker();

    TileVO GenerateJoker(TileColor color);
  }
}
