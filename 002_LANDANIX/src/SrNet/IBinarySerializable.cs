/*
 * Declares a pair of methods for writing an object to a BinaryWriter and reading it back from a
 * BinaryReader.
 */
using System.IO;

namespace SrNet
{
    public interface IBinarySerializable
    {
        void Serialize(BinaryWriter writer);
        void Deserialize(BinaryReader reader);
    }
}
