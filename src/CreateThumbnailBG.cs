/*
 * Builds a hexagon-grid thumbnail for each entry in a fixed table of map sizes and saves each one
 * as a PNG. Start launches a coroutine that handles one entry per frame. For each entry it fits a
 * cell size into the grid area and centres the grid along its shorter axis. It then places Image
 * cells in offset columns, skipping some cells to match the entry's cell count, and passes the
 * parent object to ScreenshotCapturer, whose callback writes the file.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;

public class CreateThumbnailBG : MonoBehaviour
{

    public class MapSizeInfo
    {
        public int sizeX;
        public int sizeY;
        public int length;
        public MapSizeInfo(int sizeX, int sizeY, int length)
        {
            this.sizeX = sizeX;
            this.sizeY = sizeY;
            this.length = length;
        }
    }

    [SerializeField]
    private GameObject m_CharItemPrefab;
    public GameObject ScreenshotCreaterPrefab;
    public Sprite[] sprites;
    [SerializeField]
    private Vector2 m_GridSize = new Vector2(176, 176);
    private Dictionary<string, Sprite> cachedDict = new Dictionary<string, Sprite>();

    /// <summary>
    /// Each entry gives rows (sizeX), columns (sizeY) and the number of cells kept; the remaining
    /// cells are dropped, so 3×3 with 7 keeps 7 of 9.
    /// </summary>
    private MapSizeInfo[] mapSizes = new MapSizeInfo[] {
        new MapSizeInfo(2, 2, 4),
        new MapSizeInfo(3, 3, 7),
        new MapSizeInfo(3, 3, 8),
        new MapSizeInfo(3, 3, 9),
        new MapSizeInfo(3, 4, 12),
        new MapSizeInfo(4, 4, 16),
        new MapSizeInfo(4, 5, 20),
        new MapSizeInfo(5, 5, 25),
        new MapSizeInfo(5, 6, 30),
        new MapSizeInfo(6, 6, 36),
        new MapSizeInfo(6, 7, 42),
        new MapSizeInfo(7, 7, 49)
    };
    /// <summary>
    /// Gap between neighbouring cells, in the same units as m_GridSize.
    /// </summary>
    private float space = 2;
    private void Start()
    {
        StartCoroutine(CreateLevelGrids());
    }


    /// <summary>
    /// IndexOf compares by reference, since MapSizeInfo does not override Equals, so only instances
    /// taken from mapSizes are found and any other gives -1.
    /// </summary>
    private int GetMapSizeIndex(MapSizeInfo mapSize)
    {
        var list = new List<MapSizeInfo>(mapSizes);
        return list.IndexOf(mapSize);
    }

    /// <summary>
    /// Columns overlap by a quarter width, so n columns span 0.75n+0.25 widths, and odd columns
    /// shift by half a cell, so rows span rows+0.5 heights. For a 176 grid at 2×2, the width limit
    /// gives 99.43 and so a height of 86.1, while the height limit gives 69.6. The smaller height,
    /// 69.6, wins, and the width becomes 80.37.
    /// </summary>
    private Vector2 CalcCellSize(MapSizeInfo mapSizeInfo, float count)
    {
        float xCellSize = 0;
        float yCellSize = 0;
        xCellSize = (m_GridSize.x - (mapSizeInfo.sizeY - 1) * space) / (0.75f * mapSizeInfo.sizeY + 0.25f);
        yCellSize = (m_GridSize.y - (mapSizeInfo.sizeX - 1) * space) / (mapSizeInfo.sizeX + 0.5f);
        yCellSize = Mathf.Min(GetYByX(xCellSize), yCellSize);
        return new Vector2(GetXByY(yCellSize), yCellSize);
    }

    /// <summary>
    /// Width of a flat-topped hexagon from its height: width = 2·height/√3.
    /// </summary>
    private float GetXByY(float sizeY)
    {
        return sizeY * 2 / Mathf.Sqrt(3);
    }

    private float GetYByX(float sizeX)
    {
        return Mathf.Sqrt(3) * sizeX / 2;
    }

    public IEnumerator CreateLevelGrids()
    {
        List<GameObject> grids = new List<GameObject>();
        for (int i = 0; i < mapSizes.Length; i++)
        {
            // Yielding before each grid spreads the work across frames.
            yield return null;
            var mapInfo = mapSizes[i];
            var len = mapInfo.sizeX * mapInfo.sizeY;
            var droppedCount = len - mapInfo.length;
            var cellSize = CalcCellSize(mapInfo, droppedCount);
            var charGo = new GameObject();
            charGo.name = mapInfo.sizeX.ToString() + '-' + mapInfo.sizeY.ToString() + '-' + mapInfo.length.ToString();
            charGo.transform.SetParent(transform);
            charGo.transform.localScale = Vector3.one;
            charGo.transform.localPosition = Vector3.zero;
            var startOffsetX = 0.0f;
            var startOffsetY = 0.0f;
            var xLength = (0.75f * mapInfo.sizeY + 0.25f) * cellSize.x;
            var yLength = (mapInfo.sizeX + 0.5f) * cellSize.y;
            // Centres the grid by moving it along its shorter axis by half the difference.
            if (xLength < yLength)
            {
                startOffsetX = (yLength - xLength) * 0.5f;
            }
            else
            {
                startOffsetY = (xLength - yLength) * 0.5f;
            }
            // With one or two dropped cells, the grid moves a quarter cell along y: down for two,
            // up for one.
            if (droppedCount == 2)
            {
                startOffsetY -= (cellSize.y * 0.25f);
            }
            else if (droppedCount == 1)
            {
                startOffsetY += (cellSize.y * 0.25f);
            }
            var dropsLeft = droppedCount;
            for (int j = 0; j < len; j++)
            {
                // Cells run row by row, with j / columns as the row and j % columns as the column.
                var position = (Vector3)GetCharPosition(j / mapSizes[i].sizeY, j % mapSizes[i].sizeY, mapSizes[i], cellSize, startOffsetX, startOffsetY);
                // With an even drop count, the first even-indexed cells are skipped; with an odd
                // count, odd-indexed cells in the last row are skipped. For 3×3 with 7, cells 0
                // and 2 go; for 3×3 with 8, cell 7 goes, the middle of the last row.
                if (dropsLeft > 0 && ((j % 2 == 0 && droppedCount % 2 == 0) ||
                   ((j - len + mapInfo.sizeY) > 0 && j % 2 != 0 && droppedCount % 2 == 1)))
                {
                    dropsLeft--;
                    continue;
                }
                var go = new GameObject();
                var img = go.AddComponent<Image>();
                // The sprite is chosen by table index, so sprites needs one entry per map size.
                img.sprite = sprites[i];
                var rtf = go.transform as RectTransform;
                rtf.sizeDelta = cellSize;
                go.name = "Char";
                go.transform.SetParent(charGo.transform);
                go.transform.localPosition = position;
            }

            // charGo is declared inside the loop, so each callback captures its own object and
            // writes a file named after its own size.
            Action<Texture2D> callback = (Texture2D texture) =>
            {
                string path = "C:/" + charGo.name + ".png";
                byte[] bytes = texture.EncodeToPNG();
                File.WriteAllBytes(path, bytes);
            };
            ScreenshotCapturer.instance.CaptureGameObject(charGo, m_GridSize, false, callback);

            yield return null;
        }
    }

    /// <summary>
    /// Returns a cell centre relative to the grid centre: columns step by 0.75 of a cell width, odd
    /// columns sit half a cell plus one unit further along y, and gaps add √3/2·space per column
    /// and space per row.
    /// </summary>
    private Vector2 GetCharPosition(int row, int col, MapSizeInfo mapSize, Vector2 cellSize, float startOffsetX, float startOffsetY)
    {
        var position = Vector2.zero;
        if ((col) % 2 == 0)
        {
            position = new Vector2(startOffsetX + (col * 0.75f + 0.5f) * cellSize.x - m_GridSize.x / 2,
                           startOffsetY + (row + 0.5f) * cellSize.y - m_GridSize.y / 2);
        }
        else
        {
            position = new Vector2(startOffsetX + (col * 0.75f + 0.5f) * cellSize.x - m_GridSize.x / 2,
                           startOffsetY + (row + 1f) * cellSize.y - m_GridSize.y / 2 + 1);
        }
        position += new Vector2(col * space * Mathf.Sqrt(3) / 2, row * space);
        return position;
    }
}
