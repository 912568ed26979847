/*
 * Lets a reader that parses a whole stream act as a reactive reader fed one byte at a time. Bytes
 * pushed through OnNext are buffered. OnCompleted then parses the buffer in one go and raises
 * SceneItem for each effect, then each material, then each geometry; no other kind of scene
 * content is raised.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Toe.ContentPipeline
{
    public class ProactiveToReactiveReaderAdapter : IReactiveReader
    {
        private readonly IProactiveReader _reader;
        private readonly List<byte> _buffer;

        public ProactiveToReactiveReaderAdapter(IProactiveReader reader)
        {
            this._reader = reader;
            this._buffer = new List<byte>(512);
        }

        public void OnNext(byte data)
        {
            this._buffer.Add(data);
        }

        public void OnError(Exception exception)
        {
            // An error discards everything buffered so far.
            this._buffer.Clear();
        }

        public void OnCompleted()
        {
            // With no subscriber, nothing is parsed.
            if (this.SceneItem == null)
            {
                return;
            }

            var scene = this._reader.Read(new MemoryStream(this._buffer.ToArray()));
            foreach (var effect in scene.Effects)
            {
                this.SceneItem(this, new SceneItemEventArgs(effect));
            }

            foreach (var material in scene.Materials)
            {
                this.SceneItem(this, new SceneItemEventArgs(material));
            }

            foreach (var geometry in scene.Geometries)
            {
                this.SceneItem(this, new SceneItemEventArgs(geometry));
            }
        }

        public event EventHandler<SceneItemEventArgs> SceneItem;

        public void Dispose()
        {
            // The adapter owns the wrapped reader and disposes it.
            this._reader.Dispose();
        }
    }
}
