/*
 * Lets an event-driven reader, fed one byte at a time, be used as a reader that parses a whole
 * stream into a Scene. Read subscribes to SceneItem only for the length of the call. It pushes
 * each byte through OnNext while tracking line, column and byte offset, then calls OnCompleted.
 * Each raised item is sorted into the new scene's lists by the interfaces it implements.
 */
using System;
using System.IO;

namespace Toe.ContentPipeline
{
    public class ReactiveToProactiveReaderAdapter : IProactiveReader
    {
        private readonly IReactiveReader _reader;

        public ReactiveToProactiveReaderAdapter(IReactiveReader reader)
        {
            this._reader = reader;
        }

        public IScene Read(Stream stream)
        {
            var scene = new Scene();
            EventHandler<SceneItemEventArgs> @event =
                (s, a) => { this.AddSceneItem(scene, a.Item); };
            this._reader.SceneItem += @event;
            var line = 0;
            var column = 0;
            var position = 0;

            try
            {

                int i;
                while ((i = stream.ReadByte()) >= 0)
                {
                    // position grows only after OnNext returns, so a failure inside OnNext reports the
                    // zero-based offset of that byte.
                    this._reader.OnNext((byte)i);

                    switch (i)
                    {
                        case '\n':
                            line++;
                            column = 0;
                            break;
                        case '\r':
                            break;
                        default:
                            column++;
                            break;
                    }

                    position++;
                }

                this._reader.OnCompleted();
            }
            catch (Exception e)
            {
                // An exception from OnNext, the SceneItem handler or OnCompleted is first passed
                // to the reader's OnError, then rethrown wrapped with the position reached.
                this._reader.OnError(e);
                throw new ParsingException(e, line, column, position);
            }
            finally
            {
                // Unsubscribing here keeps a reused adapter from adding items to an earlier call's
                // scene.
                this._reader.SceneItem -= @event;
            }

            return scene;
        }

        public void Dispose()
        {
            this._reader.Dispose();
        }

        private void AddSceneItem(Scene scene, ISceneItem item)
        {
            // The checks are independent, so an item implementing several interfaces lands in each
            // matching list; items matching none are dropped.
            var geometry = item as IMesh;
            if (geometry != null)
            {
                scene.Geometries.Add(geometry);
            }

            var material = item as IMaterial;
            if (material != null)
            {
                scene.Materials.Add(material);
            }

            var effect = item as IEffect;
            if (effect != null)
            {
                scene.Effects.Add(effect);
            }

            var image = item as IImage;
            if (image != null)
            {
                scene.Images.Add(image);
            }

            var animation = item as IAnimation;
            if (animation != null)
            {
                scene.Animations.Add(animation);
            }

            var node = item as INode;
            if (node != null)
            {
                scene.Nodes.Add(node);
            }
        }
    }
}
