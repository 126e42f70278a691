namespace PrideZa.IOM2Rhino.Interfaces
{
    /// <summary>
    /// An object written to and read from open model XML or JSON text.
    /// </summary>
    public interface IIomSerializable
    {
        string DeserializeXML();

        void SerializeXML(string XMLstring);

        void SerializeJson(string JSONstring);

        string DeserializeJson();
    }
}
