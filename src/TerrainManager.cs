/*
 * Deforms a grid mesh to dig and fill holes around a point. Both methods turn the point into a
 * clamped range of grid columns and rows, then test each vertex in that range by squared distance.
 * DigHole lowers the matching vertices and counts each dig in DigMsg. FillHole lowers that count
 * and restores height 0 only when it reaches zero, so overlapping holes stay until each dig is
 * filled. Normals are recalculated every LateUpdate.
 */
using UnityEngine;

public class TerrainManager : MonoBehaviour
{
    private int[] DigMsg = new int[4];
    public MeshFilter _EffectedFilter;
    Mesh _EffectedMesh;

    public void Awake() {
        _EffectedMesh = _EffectedFilter.mesh;
    }

    /// <summary>
    /// 挖坑
    /// </summary>
    /// <param name="digpoint"></param>
    /// <param name="DigRange"></param>
    /// <param name="OffsetRange"></param>
    /// <param name="DigDepth"></param>
    /// <param name="UseCheckDis"></param>
    public void DigHole(Transform digpoint, float DigRange,float OffsetRange,float DigDepth, float UseCheckDis) {
        int minx, maxx, maxz, minz;

        // Margin is the world spacing between grid vertices. For example, x = 10 with DigRange 2,
        // OffsetRange 1 and Margin 1 gives columns 7 up to 14 exclusive.
        minx = (int)((digpoint.position.x - DigRange - OffsetRange) / GameTerrainConfig.Margin);
        maxx = (int)((digpoint.position.x + DigRange + OffsetRange) / GameTerrainConfig.Margin + 1);
        maxz = (int)((digpoint.position.z + DigRange + OffsetRange) / GameTerrainConfig.Margin + 1);
        minz = (int)((digpoint.position.z - DigRange - OffsetRange) / GameTerrainConfig.Margin);

        // Clamps the range so the loops stay inside the vertex grid; the upper bounds are
        // exclusive.
        maxx = maxx > GameTerrainConfig.ColNums ? GameTerrainConfig.ColNums : maxx;
        minx = minx < 0 ? 0 : minx;
        maxz = maxz > GameTerrainConfig.RowNums ? GameTerrainConfig.RowNums : maxz;
        minz = minz < 0 ? 0 : minz;

        Vector3[] newvertics = _EffectedMesh.vertices;
        for (int i = minz; i < maxz; i++) {
            for (int j = minx; j < maxx; j++) {
                // Vertices are stored row by row, so row i, column j sits at j + i * ColNums.
                // UseCheckDis is compared with a squared distance that includes vertex height.
                if ((digpoint.position - newvertics[j + i * GameTerrainConfig.ColNums]).sqrMagnitude <= UseCheckDis) {
                    newvertics[j + i * GameTerrainConfig.ColNums].y = DigDepth;
                    DigMsg[j + i * GameTerrainConfig.ColNums]++;
                }
            }
        }
        // Edits go to the array read above; assigning it back applies them to the mesh.
        _EffectedMesh.vertices = newvertics;
    }

    /// <summary>
    /// 填坑
    /// </summary>
    /// <param name="digpoint"></param>
    /// <param name="DigRange"></param>
    /// <param name="OffsetRange"></param>
    /// <param name="DigDepth"></param>
    /// <param name="UseCheckDis"></param>
    public void FillHole(Transform digpoint, float DigRange, float OffsetRange, float DigDepth, float UseCheckDis) {
        int minx, maxx, maxz, minz;

        minx = (int)((digpoint.position.x - DigRange - OffsetRange) / GameTerrainConfig.Margin);
        maxx = (int)((digpoint.position.x + DigRange + OffsetRange) / GameTerrainConfig.Margin + 1);
        maxz = (int)((digpoint.position.z + DigRange + OffsetRange) / GameTerrainConfig.Margin + 1);
        minz = (int)((digpoint.position.z - DigRange - OffsetRange) / GameTerrainConfig.Margin);

        maxx = maxx > GameTerrainConfig.ColNums ? GameTerrainConfig.ColNums : maxx;
        minx = minx < 0 ? 0 : minx;
        maxz = maxz > GameTerrainConfig.RowNums ? GameTerrainConfig.RowNums : maxz;
        minz = minz < 0 ? 0 : minz;

        Vector3[] newvertics = _EffectedMesh.vertices;
        for (int i = minz; i < maxz; i++) {
            for (int j = minx; j < maxx; j++) {
                if ((digpoint.position - newvertics[j + i * GameTerrainConfig.ColNums]).sqrMagnitude <= UseCheckDis) {
                    DigMsg[j + i * GameTerrainConfig.ColNums]--;
                    // Clamping at zero stops extra fills on undug vertices from storing a negative
                    // count.
                    if (DigMsg[j + i * GameTerrainConfig.ColNums] <= 0) {
                        DigMsg[j + i * GameTerrainConfig.ColNums] = 0;
                        newvertics[j + i * GameTerrainConfig.ColNums].y = 0;
                    }
                }

            }
        }
        _EffectedMesh.vertices = newvertics;
    }

    private void LateUpdate() {
        _EffectedMesh.RecalculateNormals();
    }
}
