/// <summary>
/// Maps an asset id to the asset's name inside a bundle.
/// </summary>
public delegate string RewriteName(string assetName);
