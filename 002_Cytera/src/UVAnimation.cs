/*
 * Plays a sprite sheet of TilesX by TilesY cells on one material by moving its main texture
 * offset. It starts at a random cell, advances FPS cells per second, and wraps after the last
 * cell.
 */
using UnityEngine;

public class UVAnimation : MonoBehaviour {

    public int MaterialIndex;

    public float FPS = 30;
    public int TilesX = 1;
    public int TilesY = 1;

    private float mInitTimeStmap;
    private int mShownFrame = -1;
    private Vector2 mDefaultOffset;
    private int mRandomInitFrame = -1;
  
    void Awake()
    {
        // An FPS of -1 picks a random whole rate from 2 to 29.
        if (FPS == -1)
        {
            FPS = Random.Range(2, 30);
        }

        mInitTimeStmap = Time.time;
        mRandomInitFrame = Random.Range(0, TilesX * TilesY);
    }

    void LateUpdate()
    {
        int curFrame = mRandomInitFrame + ((int)((Time.time - mInitTimeStmap) * FPS));

        curFrame = curFrame % (TilesX * TilesY);

        if (mShownFrame != curFrame)
        {
            mShownFrame = curFrame;

            // The column is frame % TilesX and the row is frame / TilesX. Y counts down from the top.
            Vector2 offset = new Vector2(mDefaultOffset.x + ((float)(curFrame % TilesX) / (float)TilesX), mDefaultOffset.y + 1.0f - ((float)(curFrame / TilesX) / (float)TilesY));
            // Example with TilesX 4 and TilesY 2: frame 5 is column 1, row 1, which gives an
            // offset of (0.25, 0.5). Row 0 gives y = 1.0, which these checks leave unchanged.
            if (offset.x > 1.0f)
            {
                offset.x -= 1.0f;
            }

            if (offset.y > 1.0f)
            {
                offset.y -= 1.0f;
            }           

            renderer.materials[MaterialIndex].mainTextureOffset = offset;
        }        
    }
}
