/*
 * Two modes named like the reactive and proactive reader interfaces.
 */
namespace Toe.ContentPipeline
{
  public enum Mode
  {
    Reactive, Proactive
  }
}
