using System;

namespace PrideZa.IOM2Rhino.Interfaces
{
    /// <summary>
    /// A part of a connection that can cut another part (a plate or a connected member).
    /// </summary>
    public interface ICuttingObject
    {
        string OriginalModelId { get; }

        Type GetIOMType();

        int ObjectId();
    }
}
