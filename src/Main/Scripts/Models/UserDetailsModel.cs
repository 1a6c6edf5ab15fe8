/*
 * Keeps the player's name and photo in the persistence service under fixed keys and reads them
 * back on each get.
 */
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;
namespace Assets.Main.Scripts.Models
{
  public class UserDetailsModel : IUserDetailsModel
  {
    private const string KeyName = "UserName";
    private const string KeyPhoto = "UserPhoto";
    
    [Inject]
    public IPersistenceService PersistenceService { get; set; }
    
    [Inject]
    public IFirebaseService FirebaseService { get; set; }

    public string Name
    {
      get
      {
        return PersistenceService.GetString(KeyName);
      }
      set
      {
        // Null or empty values are ignored, so once a name or photo is set it cannot be cleared
        // through these setters.
        if (string.IsNullOrEmpty(value))
          return;
        
        PersistenceService.SetString(KeyName, value);
      }
    }

    public string Photo
    {
      get
      {
        return PersistenceService.GetString(KeyPhoto);
      }
      set
      {
        if (string.IsNullOrEmpty(value))
          return;
        
        PersistenceService.SetString(KeyPhoto, value);
      }
    }
  }
}
