namespace Assets.NGettext.Loaders
{
  /// <summary>
  /// Represents a class that can load translations into a Catalog.
  /// </summary>
  public interface ILoader
  {
    /// <summary>
    /// Fills the given Catalog and returns nothing.
    /// </summary>
    void Load(Catalog catalog);
  }
}
