/*
 * Declares per-level checkpoint checks, calculation and application, plus the last checkpoint.
 */
namespace Assets.Main.Scripts.Models.Interfaces
{
  public interface ICheckpointModel
  {
    int Last { get; }

    bool Has(int level);

    int Calculate(int level);

    void Apply(int level);
  }
}
