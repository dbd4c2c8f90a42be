namespace Cytera.Valrevex.Common.SEDFModel
{
    /// <summary>
    /// Called once a native plug-in reports that it has initialised.
    /// </summary>
    public delegate void InitCallback();
}
