// Stand-ins for hoMove (path movement), SmoothFollow (camera follow) and FPSInputController
// (first-person input): plain components; the game only starts or enables them.
using UnityEngine;

public class hoMove : MonoBehaviour
{
	public void StartMove() { enabled = true; }
}

public class SmoothFollow : MonoBehaviour { }

public class FPSInputController : MonoBehaviour { }
