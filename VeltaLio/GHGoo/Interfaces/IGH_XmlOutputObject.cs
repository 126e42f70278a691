namespace VeltaLio.GHGoo.Interfaces
{
    /// <summary>
    /// A goo whose wrapped open model object can be written out as XML, or as JSON when Json is true.
    /// </summary>
    public interface IGH_XmlOutputObject
    {
        string GetXmlString(bool Json = false);
    }
}
