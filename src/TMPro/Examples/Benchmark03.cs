/*
 * Spawns NumberOfNPC yellow "@" labels at the world origin when the scene starts. SpawnType 0
 * builds TextMeshPro components. Any other value builds legacy TextMesh components that use
 * TheFont.
 */
using UnityEngine;

namespace TMPro.Examples
{
	public class Benchmark03 : MonoBehaviour
	{
		
		public int SpawnType;
		public int NumberOfNPC = 12;
		public Font TheFont;

		void Awake() {

		}

		void Start()
		{
			for (int i = 0; i < NumberOfNPC; i++)
			{
				if (SpawnType == 0)
				{
					GameObject go = new GameObject();
					go.transform.position = new Vector3(0,0, 0);

					TextMeshPro text = go.AddComponent<TextMeshPro>();
					text.alignment = TextAlignmentOptions.Center;
					text.fontSize = 96;
					text.text = "@";
					text.color = new Color32(255, 255, 0, 255);
				}
				else
				{
					GameObject go = new GameObject();
					go.transform.position = new Vector3(0, 0, 0);

					// This branch reads TheFont's material and font, so TheFont must be assigned
					// when SpawnType is not 0.
					TextMesh textMesh = go.AddComponent<TextMesh>();

					textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
					textMesh.font = TheFont;
					textMesh.anchor = TextAnchor.MiddleCenter;

					textMesh.fontSize = 96;
					textMesh.color = new Color32(255, 255, 0, 255);
					textMesh.text = "@";
				}
			}
		}


	}
}
