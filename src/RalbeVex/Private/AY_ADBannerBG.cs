/*
 * Draws a solid-colour rectangle along the bottom of the canvas, behind the ad banner. It is as
 * wide as the canvas and as tall as the banner height reported by AY_AdsUtils. Unity calls
 * OnPopulateMesh whenever the graphic is dirty, and that method rebuilds the quad list from
 * scratch and feeds each quad to the VertexHelper.
 */
using System.Collections.Generic;
using RalbeVex.Public;
using UnityEngine;
using UnityEngine.UI;

namespace RalbeVex.Private
{
	public class AY_ADBannerBG : Graphic
	{
		/// <summary>
		/// Rebuilt on every mesh pass, and holds at most one quad because AddADBannerBG adds one
		/// only when a canvas exists.
		/// </summary>
		private List<UIVertex[]> uiVertexs = new List<UIVertex[]>();

		/// <summary>
		/// With a white texture and all UVs at zero, each vertex shows exactly the Graphic's color.
		/// </summary>
		public override Texture mainTexture
		{
			get
			{
				return Texture2D.whiteTexture;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			// Keeps this background alive across scene loads.
			Object.DontDestroyOnLoad(base.gameObject);
		}

		/// <summary>
		/// Copies up to four positions and matching UVs into a quad, all tinted with the current
		/// color; uvs must be at least as long as vertices.
		/// </summary>
		private UIVertex[] SetVbo(Vector2[] vertices, Vector2[] uvs)
		{
			UIVertex[] quad = new UIVertex[4];
			for (int i = 0; i < vertices.Length; i++)
			{
				UIVertex vertex = UIVertex.simpleVert;
				vertex.color = color;
				vertex.position = vertices[i];
				vertex.uv0 = uvs[i];
				quad[i] = vertex;
			}
			return quad;
		}

		private void AddADBannerBG()
		{
			Vector2 uvBottomLeft = new Vector2(0f, 0f);
			Vector2 uvTopLeft = new Vector2(0f, 0f);
			Vector2 uvTopRight = new Vector2(0f, 0f);
			Vector2 uvBottomRight = new Vector2(0f, 0f);
			if (base.canvas != null)
			{
				Rect rect = base.canvas.GetComponent<RectTransform>().rect;
				// Negating half the canvas size gives the canvas's bottom-left corner when this
				// graphic sits at the canvas centre, e.g. a 1080x1920 canvas gives (-540, -960).
				Vector2 canvasBottomLeft = new Vector2((0f - rect.width) / 2f, (0f - rect.height) / 2f);
				float bannerHeight = AY_AdsUtils.GetADBannerHeight();
				Vector2 bottomLeft = canvasBottomLeft + new Vector2(0f, 0f);
				Vector2 topLeft = canvasBottomLeft + new Vector2(0f, bannerHeight);
				Vector2 topRight = canvasBottomLeft + new Vector2(rect.width, bannerHeight);
				Vector2 bottomRight = canvasBottomLeft + new Vector2(rect.width, 0f);
				// The order bottom-left, top-left, top-right, bottom-right goes round the quad,
				// which AddUIVertexQuad splits into the triangles 0-1-2 and 2-3-0.
				UIVertex[] quad = SetVbo(new Vector2[4]
				{
					bottomLeft,
					topLeft,
					topRight,
					bottomRight
				}, new Vector2[4]
				{
					uvBottomLeft,
					uvTopLeft,
					uvTopRight,
					uvBottomRight
				});

				uiVertexs.Add(quad);

			}
		}

		protected override void OnPopulateMesh(VertexHelper vertexHelper)
		{
			vertexHelper.Clear();
			// Clearing first stops quads from earlier passes from piling up; with no canvas the
			// mesh ends empty.
			uiVertexs.Clear();
			AddADBannerBG();
			for (int i = 0; i < uiVertexs.Count; i++)
			{
				vertexHelper.AddUIVertexQuad(uiVertexs[i]);
			}
		}
	}
}
