/*
 * Declares a user's settable name and photo, both held as strings.
 */
namespace Assets.Main.Scripts.Models.Interfaces
{
  public interface IUserDetailsModel
  {
    string Name { get; set; }

    string Photo { get; set; }
  }
}
