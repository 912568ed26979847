// Namespaces that files import but that hold no types of their own.

namespace Toe.ContentPipeline.Animation
{
}

namespace Toe.ContentPipeline.Containers.FixedStreams.FixedStreamReaderWriter
{
}
