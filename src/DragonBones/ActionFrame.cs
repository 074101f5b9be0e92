using System.Collections.Generic;

namespace DragonBones
{
    /// <summary>
    /// - The animation control action frame data.
    /// </summary>
    /// <version>DragonBones 4.5</version>
    /// <language>en_US</language>
    internal class ActionFrame
    {
        /// <summary>
        /// - The start time of the frame in which the action is executed.
        /// </summary>
        /// <language>en_US</language>
        public int frameStart;
        /// <summary>
        /// - The action names.
        /// </summary>
        /// <language>en_US</language>
        public readonly List<int> actions = new List<int>();
    }
}
