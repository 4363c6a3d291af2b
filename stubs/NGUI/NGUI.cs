// Stand-in for NGUI (a Unity asset-store UI kit): the label, sprite, texture, grid and button-message widgets the
// older lobby and popups use. Nothing is drawn; a button message sends its function name as NGUI does.
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UITexture : UIWidget
{
    public Material material = new Material();
}

// Lays its active children out in rows of maxPerLine (0: one row), cell by cell, sorted by name.
public class UIGrid : MonoBehaviour
{
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public void Reposition()
    {
        var i = 0;
        foreach (var child in transform.children.Where(c => c.gameObject.activeSelf).OrderBy(c => c.name).ToList())
        {
            int x = maxPerLine > 0 ? i % maxPerLine : i;
            int y = maxPerLine > 0 ? i / maxPerLine : 0;
            child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, 0);
            i++;
        }
    }
}

// A click sends functionName to the target (this object when none is set) with the clicked object.
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (string.IsNullOrEmpty(functionName))
            return;
        (target != null ? target : gameObject).SendMessage(functionName, gameObject);
    }
}
