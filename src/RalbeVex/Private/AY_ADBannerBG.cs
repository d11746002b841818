using System.Collections.Generic;
using RalbeVex.Public;
using UnityEngine;
using UnityEngine.UI;

namespace RalbeVex.Private
{
	/// <summary>
	/// Draws one quad in the graphic's color across the bottom of the canvas, as tall as the banner
	/// ad. It survives scene loads along with the banner.
	/// </summary>
	public class AY_ADBannerBG : Graphic
	{
		private List<UIVertex[]> uiVertexs = new List<UIVertex[]>();

		public override Texture mainTexture
		{
			get
			{
				// A white texture with all UVs at zero makes the vertex color alone set the
				// output.
				return Texture2D.whiteTexture;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			Object.DontDestroyOnLoad(base.gameObject);
		}

		private UIVertex[] SetVbo(Vector2[] vertices, Vector2[] uvs)
		{
			// Always four vertices, ordered bottom-left, top-left, top-right, bottom-right as
			// AddUIVertexQuad expects.
			UIVertex[] array = new UIVertex[4];
			for (int i = 0; i < vertices.Length; i++)
			{
				UIVertex simpleVert = UIVertex.simpleVert;
				simpleVert.color = color;
				simpleVert.position = vertices[i];
				simpleVert.uv0 = uvs[i];
				array[i] = simpleVert;
			}
			return array;
		}

		private void AddADBannerBG()
		{
			Vector2 zero = new Vector2(0f, 0f);
			Vector2 zero2 = new Vector2(0f, 0f);
			Vector2 zero3 = new Vector2(0f, 0f);
			Vector2 zero4 = new Vector2(0f, 0f);
			if (base.canvas != null)
			{
				Rect rect = base.canvas.GetComponent<RectTransform>().rect;
				// Bottom-left corner, assuming the canvas rect is centred on its pivot. For
				// example, a 1080x1920 canvas gives (-540, -960); with a banner height of 150 the
				// top edge sits at y = -810.
				Vector2 vector = new Vector2((0f - rect.width) / 2f, (0f - rect.height) / 2f);
				float aDBannerHeight = AY_AdsUtils.GetADBannerHeight();
				Vector2 vector2 = vector + new Vector2(0f, 0f);
				Vector2 vector3 = vector + new Vector2(0f, aDBannerHeight);
				Vector2 vector4 = vector + new Vector2(rect.width, aDBannerHeight);
				Vector2 vector5 = vector + new Vector2(rect.width, 0f);
				UIVertex[] item = SetVbo(new Vector2[4]
				{
					vector2,
					vector3,
					vector4,
					vector5
				}, new Vector2[4]
				{
					zero,
					zero2,
					zero3,
					zero4
				});

				List<UIVertex[]> list = uiVertexs;
				list.Add(item);

			}
		}

		protected override void OnPopulateMesh(VertexHelper vertexHelper)
		{
			vertexHelper.Clear();
			// Rebuilt on every mesh pass so quads don't pile up. With no canvas the mesh is empty.
			uiVertexs.Clear();
			AddADBannerBG();
			for (int i = 0; i < uiVertexs.Count; i++)
			{
				vertexHelper.AddUIVertexQuad(uiVertexs[i]);
			}
		}
	}
}
