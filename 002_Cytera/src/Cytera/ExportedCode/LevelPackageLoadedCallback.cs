namespace Cytera.ExportedCode
{
    /// <summary>
    /// Called by a LevelLoaderPackage once its level file has been parsed; the package carries its
    /// order so the caller can sort levels that arrive out of order.
    /// </summary>
    public delegate void LevelPackageLoadedCallback(LevelLoaderPackage package);
}
