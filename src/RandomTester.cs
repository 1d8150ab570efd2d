/*
 * Samples UnityEngine.Random once per frame for 30 frames, with values from 0 to 2. On frame 30 it
 * counts each consecutive pair in a 3×3 transition table and logs all nine counts. Later frames
 * only increment current.
 */
using System;
using UnityEngine;

public class RandomTester : MonoBehaviour
{
    private int range = 3;
    private int count = 30;

    /// <summary>
    /// Текущий шаг
    /// </summary>
    private int current;

    /// <summary>
    /// массив генераций
    /// </summary>
    private int[] mas;

    /// <summary>
    /// Массив групп
    /// </summary>
    private int[,] arr;

    void Start()
    {
        mas = new int[count];
        arr = new int[range, range];
    }
    
    void Update()
    {
        if (current < count)
        {
            mas[current] = UnityEngine.Random.Range(0, range);
        }
        else if (current == count)
        {
            // 30 samples give 29 consecutive pairs; for example the sequence 2, 0 adds one to
            // arr[2, 0].
            for (int i = 0; i < count - 1; i++)
            {
                arr[mas[i], mas[i + 1]]++;
            }

            for (int i = 0; i < range; i++)
            {
                for (int j = 0; j < range; j++)
                {
                    Log.i(i + " -> " + j + " = " + arr[i, j]);
                }
            }
        }

        current++;
    }
}
