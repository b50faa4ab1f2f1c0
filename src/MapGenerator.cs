using UnityEngine;

public class MapGenerator : MonoBehaviour
{
    public Texture2D mapImage;
    public GameObject cube;
    Color blackPixel = Color.black;
    Color whitePixel = Color.white;

    private void Start()
    {
        // A template for the walls, removed once they are copied.
        cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        // Tagged so that its copies take debris from shots.
        cube.tag = "Wall";
        cube.transform.position = Vector3.zero;

        for (int x = 0; x < mapImage.width; x++) {
            for (int y = 0; y < mapImage.height; y++) {
                // Only exact black pixels become walls, so the image must be uncompressed and
                // unfiltered.
                if (mapImage.GetPixel(x , y).Equals(blackPixel))
                    DrawFromPixel(x, y);
            }
        }
        Destroy(cube);
    }

    void DrawFromPixel(int x, int y)
    {
        // Each pixel becomes one unit, with image y mapped to world z.
        GameObject cubeDuplicate = Instantiate(cube, new Vector3(x, 0, y), Quaternion.identity);
        cubeDuplicate.transform.SetParent(gameObject.transform);
    }
}
