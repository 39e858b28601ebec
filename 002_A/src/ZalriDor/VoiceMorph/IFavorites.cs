/*
 * Defines IFavorites, whose implementers return a Guid from GetObjectID.
 */
using System;

namespace ZalriDor.VoiceMorph
{
    public interface IFavorites
    {
        Guid GetObjectID();
    }
}
