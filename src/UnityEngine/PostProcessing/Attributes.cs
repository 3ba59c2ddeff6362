/*
 * Declares PropertyAttribute subclasses for post-processing settings fields. Unity passes each one
 * to a matching property drawer. Each stores only its constructor argument: a property name with a
 * dirty flag, a minimum, a trackball method name, or, for the last one, nothing, serving as a
 * grouping tag.
 */
using UnityEngine;

namespace UnityEngine.PostProcessing
{
    public sealed class GetSetAttribute : PropertyAttribute
    {
        public readonly string name;
        /// <summary>
        /// Unlike the readonly name, dirty can be changed after construction.
        /// </summary>
        public bool dirty;

        public GetSetAttribute(string name)
        {
            this.name = name;
        }
    }

    public sealed class MinAttribute : PropertyAttribute
    {
        public readonly float min;

        public MinAttribute(float min)
        {
            this.min = min;
        }
    }

    public sealed class TrackballAttribute : PropertyAttribute
    {
        public readonly string method;

        public TrackballAttribute(string method)
        {
            this.method = method;
        }
    }

    public sealed class TrackballGroupAttribute : PropertyAttribute
    {}
}
