/*
 * Declares two enums naming fade and movement interpolation kinds, each with one member.
 */
namespace CutscenesLibrary
{
  public enum FadeInterpolationType
  {
    simple
  }

  public enum MovementInterpolationType
  {
    simple
  }

}
