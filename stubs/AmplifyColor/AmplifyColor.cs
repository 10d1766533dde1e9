// Stand-in for the Amplify Color plug-in: the camera effect keeps its quality and LUT texture and
// draws nothing.
using UnityEngine;

namespace AmplifyColor
{
    public enum Quality { Mobile, Standard }
}

public class AmplifyColorEffect : MonoBehaviour
{
    public AmplifyColor.Quality QualityLevel = AmplifyColor.Quality.Standard;
    public Texture LutTexture;
}
