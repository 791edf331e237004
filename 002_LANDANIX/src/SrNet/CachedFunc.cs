using System;
using System.Reflection;

namespace SrNet
{
    public struct CachedFunc
    {
        /// <summary>
        /// A byte, so only 256 distinct ids exist, 0 to 255.
        /// </summary>
        public byte id;
        /// <summary>
        /// This is the Object that this instance *refers to*
        /// </summary>
        public object obj;
        public MethodInfo func;
        public ParameterInfo[] parameters;
    }
}
