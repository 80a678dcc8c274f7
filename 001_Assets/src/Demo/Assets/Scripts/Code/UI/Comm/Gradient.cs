/*
 * Recolors a UI graphic's mesh with a vertical gradient: it reads every vertex, finds the lowest
 * and highest Y among them, then gives each vertex a color blended from bottomColor to topColor by
 * where its Y lies in that range.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 相当于老版，老版只能设置顶部底部两个颜色，即将弃坑
/// </summary>
[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    //顶部颜色
    public Color32 topColor = Color.white;

    //底部颜色
    public Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        var count = vh.currentVertCount;
        if (count == 0)
        {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();
        for (int i = 0; i < count; i++)
        {
            var uiVertex = new UIVertex();
            vh.PopulateUIVertex(ref uiVertex, i);
            vertexList.Add(uiVertex);
        }

        // 获取每个顶点的Y值  
        float maxY = vertexList[0].position.y;
        float minY = vertexList[0].position.y;
        for (int i = 1; i < count; i++)
        {
            float y = vertexList[i].position.y;
            if (y > maxY)
                maxY = y;
            else if (y < minY)
                minY = y;
        }

        float height = maxY - minY;

        for (int i = 0; i < count; i++)
        {
            UIVertex uiVertex = vertexList[i];
            // The blend factor is the vertex's height above minY over the full height, so with
            // minY 0 and maxY 10 a vertex at y 5 gets the even mix of both colors.
            Color32 color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - minY) / height);
            uiVertex.color = color;
            vh.SetUIVertex(uiVertex, i);
        }
    }
}
