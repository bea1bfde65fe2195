/*
 * Builds a random arrangement of cubes in a 4×4×4 grid when the object wakes, then removes itself.
 * Awake first picks a cube count, then either scatters cubes into any free cells or grows them as
 * a face-connected group. Each kind of placement tries random cells until it has placed the count
 * or used up the attempt budget. It then spawns one `cube` per marked cell, with the cell indices
 * used as world coordinates.
 */
using UnityEngine;

public class RandomEdit : MonoBehaviour
{
    [Range(1, 20)]
    public int minNum;
    [Range(1, 20)]
    public int MaxNum;
    /// <summary>
    /// Target count, drawn from minNum to MaxNum inclusive, because the integer Random.Range
    /// excludes its upper bound.
    /// </summary>
    int cubeNum;
    int saveNum = 1000;//避免死循环
    int saveCount;
    /// <summary>
    /// Occupancy of the 4×4×4 grid, indexed [x, y, z] with each index from 0 to 3.
    /// </summary>
    bool[,,] bingoMap = new bool[4, 4, 4];
    public Transform cube;
    void Awake()
    {
        cubeNum = Random.Range(minNum, MaxNum + 1);
        // Roughly one roll in three (result 1 of 0–2) scatters cubes freely. Every other roll
        // builds a connected shape.
        if (Random.Range(0, 3) == 1)
        {
            // Only a successful placement advances i. saveCount counts every attempt, so the loop
            // can end with fewer cubes than cubeNum.
            for (int i = 0; i < cubeNum && saveCount < saveNum; saveCount++)
            {
                int x = Random.Range(0, 4), y = Random.Range(0, 4), z = Random.Range(0, 4);
                if (CanCreateAnywhere(i, x, y, z))
                {
                    bingoMap[x, y, z] = true;
                    i++;
                }
            }
        }
        else
        {
            for (int i = 0; i < cubeNum && saveCount < saveNum; saveCount++)
            {
                int x = Random.Range(0, 4), y = Random.Range(0, 4), z = Random.Range(0, 4);
                if (CanCreateConnected(i, x, y, z))
                {
                    bingoMap[x, y, z] = true;
                    i++;
                }
            }
        }
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                for (int k = 0; k < 4; k++)
                {
                    if (bingoMap[i, j, k])
                    {
                        Instantiate(cube, new Vector3(i, j, k), new Quaternion());
                    }
                }
            }
        }
        // The generator is only needed once, so it destroys itself after spawning.
        Destroy(gameObject);
    }
    bool CanCreateAnywhere(int i, int x, int y, int z)
    {
        if (!bingoMap[x, y, z])
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The first cube (i == 0) may go in any free cell. Each later cube needs an occupied face
    /// neighbour.
    /// </summary>
    bool CanCreateConnected(int i, int x, int y, int z)
    {
        if (!bingoMap[x, y, z])
        {
            if (i != 0)
            {
                // At a grid edge, Clamp maps the outside neighbour back onto the cell itself. That
                // cell is known to be empty here, so only in-range neighbours can count.
                if (bingoMap[Clamp(x - 1), y, z] || bingoMap[Clamp(x + 1), y, z])
                    return true;
                if (bingoMap[x, Clamp(y - 1), z] || bingoMap[x, Clamp(y + 1), z])
                    return true;
                if (bingoMap[x, y, Clamp(z - 1)] || bingoMap[x, y, Clamp(z + 1)])
                    return true;
                return false;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Limits an index to the grid range 0–3, so -1 becomes 0 and 4 becomes 3.
    /// </summary>
    int Clamp(int x)
    {
        if (x < 0)
            return 0;
        if (x > 3)
            return 3;
        return x;
    }

}
