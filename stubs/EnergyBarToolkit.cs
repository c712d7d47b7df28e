// Stand-in for Energy Bar Toolkit: an energy bar keeps its maximum and current value, and the 3D
// renderer keeps its bar colour.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	public int valueMax = 100;
	public int valueCurrent = 100;

	public void SetValueMax(int max) { valueMax = max; }
	public void SetValueCurrent(int current) { valueCurrent = current; }
}

namespace EnergyBarToolkit
{
	public class FilledRenderer3D : MonoBehaviour
	{
		public Color textureBarColor = Color.green;
	}
}
