using System;

namespace PrideZa.IOM2Rhino.Interfaces
{
    /// <summary>
    /// A part of a connection that fasteners and welds can join (a plate or a connected member).
    /// </summary>
    public interface IConnectedPart
    {
        Type GetIOMType();

        int ElementId();
    }
}
