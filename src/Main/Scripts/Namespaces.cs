// Namespaces that files of this project import while using nothing from them; they hold no type,
// so they are declared empty here for those using directives to resolve.
namespace Assets.Main.Scripts.Extensions { }
namespace Assets.Main.Scripts.Helpers { }
namespace Assets.Main.Scripts.Helpers.Constants { }
namespace Assets.Main.Scripts.Helpers.Local { }
namespace Assets.Main.Scripts.Services.Services.Interfaces { }
namespace Assets.LevelDesign.Scripts { }
namespace Assets.RestService.Scripts.Services.VOs { }
