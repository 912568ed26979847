/*
 * Empty base type for physics shapes; derived classes add the shape data.
 */
namespace Toe.ContentPipeline
{
    public class PhysicsShape
    {
    }
}
