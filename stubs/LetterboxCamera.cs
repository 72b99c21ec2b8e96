// Stand-in for the LetterboxCamera package's ForceCameraRatio: a component that only keeps its
// enabled flag (there is no renderer here).
namespace LetterboxCamera
{
    public class ForceCameraRatio : UnityEngine.Behaviour { }
}
