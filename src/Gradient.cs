/*
 * Tints a UI graphic's vertices with a vertical gradient, from bottomColor at the lowest vertex to
 * topColor at the highest. ModifyMesh takes the triangle stream, ModifyVertices finds the Y range
 * and lerps each vertex color by its relative height, and the stream is written back.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;


[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    [SerializeField]
    public Color32 topColor = Color.white;   
    [SerializeField]
    public Color32 bottomColor = Color.black;   
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        // The triangle stream repeats shared corners, three vertices per triangle, and
        // AddUIVertexTriangleStream expects that same layout back.
        var vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);
        ModifyVertices(vertexList);
        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }

    public void ModifyVertices(List<UIVertex> vertexList) {
        if (!IsActive()) {
            return;
        }
        int count = vertexList.Count;

        // An empty list is left untouched.
        if (count > 0){
            float bottomY = vertexList[0].position.y;
            float topY = vertexList[0].position.y;
            for (int i = 1; i < count; i++) {
                float y = vertexList[i].position.y;
                if (y > topY) {
                    topY = y;
                }
                else if (y < bottomY) {
                    bottomY = y;
                }
            }

            float uiElementHeight = topY - bottomY;

            for (int i = 0; i < count; i++)
            {
                UIVertex uiVertex = vertexList[i];
                // With bottomY 0 and topY 100, a vertex at y 25 gets t = 0.25, a quarter of the
                // way from bottomColor to topColor.
                uiVertex.color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
                vertexList[i] = uiVertex;
            }
        }
    }
}
