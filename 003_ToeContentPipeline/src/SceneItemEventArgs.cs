/*
 * Event data that carries the one scene item an event concerns.
 */
using System;

namespace Toe.ContentPipeline
{
    public class SceneItemEventArgs : EventArgs
    {
        public SceneItemEventArgs(ISceneItem item)
        {
            Item = item;
        }

        public ISceneItem Item { get; }
    }
}
