namespace PrideZa.IOM2Rhino.Interfaces
{
    /// <summary>
    /// An object written to and read from open model XML or JSON text.
    /// </summary>
    public interface IIomSerializable
    {
        string SerializeXML();

        void DeserializeXML(string XMLstring);

        void DeserializeJson(string JSONstring);

        string SerializeJson();
    }
}
