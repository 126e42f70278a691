namespace PrideZa.IOM2Rhino.Interfaces
{
    /// <summary>
    /// An object saved as an open model file; SaveFile returns the path, or an error text.
    /// </summary>
    public interface IIomSaveFile
    {
        string SaveFile(string path);
    }
}
