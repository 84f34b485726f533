// Stand-ins for the camera filter, shake and wind assets the scenes use: behaviours that keep
// their settings and draw nothing. Namespaces with only a marker class stand for asset packages that the scripts
// name in a using line and use nothing of.
using UnityEngine;

public class CameraFilterPack_Real_VHS : MonoBehaviour { }
public class CameraFilterPack_Film_Grain : MonoBehaviour { }
public class CameraFilterPack_Distortion_Dream : MonoBehaviour { }
public class CameraFilterPack_Blur_Movie : MonoBehaviour
{
    public float Radius = 150;
    public float FastFilter = 2;
}
public class CameraFilterPack_Blur_Focus : MonoBehaviour { }
public class CameraFilterPack_AAA_Blood_Plus : MonoBehaviour { }
public class CameraFilterPack_3D_Anomaly : MonoBehaviour { }
public class CameraFilterPack_Distortion_FishEye : MonoBehaviour { }
public class CameraFilterPack_Color_BrightContrastSaturation : MonoBehaviour { }
public class CameraFilterPack_Blur_BlurHole : MonoBehaviour { }
public class CameraFilterPack_Atmosphere_Rain_Pro_3D : MonoBehaviour { }

/// <summary>Wind settings that the scene's vegetation reads.</summary>
public class NM_Wind : MonoBehaviour
{
    public float WindSpeed = 1;
    public float Turbulence = 1;
}

namespace Lean.Gui
{
    public class LeanShake : MonoBehaviour { }
}

namespace CameraFilterPack { class PackageMarker { } }
namespace EasyRoads3Dv3 { class PackageMarker { } }
namespace Funly.SkyStudio { class PackageMarker { } }
namespace cakeslice { class PackageMarker { } }
namespace CW.Common { class PackageMarker { } }
namespace UnityStandardAssets.ImageEffects { class PackageMarker { } }
namespace UltimateDoorBreacher { class PackageMarker { } }
namespace ShadowCasterDemo { class PackageMarker { } }
namespace RealVHSPackAssembly { class PackageMarker { } }
namespace FirstPersonDrifter { class PackageMarker { } }
namespace F2FAudioSettings { class PackageMarker { } }
namespace EasyButtons { class PackageMarker { } }
namespace DistortionDreamPackAssembly { class PackageMarker { } }
namespace Cubra.CreatureSystem { class PackageMarker { } }
