/*
 * Static helpers that draw distinct random integers. GetIndexRandomNum shuffles a whole range by
 * repeated pick-and-swap. GetRandom and GetRandom5 instead redraw three or six values until no two
 * match.
 */
using System;
using UnityEngine;

public class IndexRandomNum : MonoBehaviour {

    public IndexRandomNum() { }

    /// <summary>  
    /// 摇骰子算法  
    /// </summary>  
    /// <param name="minValue">随机数的下限</param>  
    /// <param name="maxValue">随机数的上限</param>  
    /// <returns>一组不重复的随机数(下限-上限)的随机数组</returns>  
    /// 摇骰子算法，生成一组不重复的随机整数  
    public static int[] GetIndexRandomNum(int minValue, int maxValue)
    {
        System.Random rd = new System.Random();
        int N = Mathf.Abs(maxValue - minValue);//界限差值  
        int length = N;
        int[] tmp = new int[N];//存放下限和上限之间的待选数  
        int[] result = new int[N];//存放随机选择后剩余的数  
                                  //给存放随机选择后剩余的数赋初值为待选整数  
        int index = 0;
        // maxValue is exclusive. If minValue is greater than maxValue this loop never runs, so tmp
        // and the result stay all zeros; equal bounds give empty arrays.
        for (int i = minValue; i < maxValue; i++)
        {
            tmp[index] = i;
            index++;
        }
        //摇骰子  
        for (int i = 0; i < N; i++)
        {
            // Each pick takes a random slot among the first length entries and fills the hole with
            // the last unused entry, so no value repeats. Example: min 2, max 5 gives tmp [2,3,4];
            // drawing slot 0 yields 2 and tmp becomes [4,3], and so on.
            int randomIndex = rd.Next(0, length);
            result[i] = tmp[randomIndex];
            tmp[randomIndex] = tmp[length - 1];
            length--;
        }
        return result;
    }

    public static int[] GetRandom(int count)
    {
        int first;
        int second;
        int third;
        // Only the first three of the five slots are filled and the rest stay 0. count must be at
        // least 3 or the redraw loop never ends.
        int[] result = new int[5];
        do
        {
            first = UnityEngine.Random.Range(0, count);
            second = UnityEngine.Random.Range(0, count);
            third = UnityEngine.Random.Range(0, count);
        } while (first == second || first == third || second == third);
        result[0] = first;
        result[1] = second;
        result[2] = third;
        return result;
    }

    public static int[] GetRandom5(int count)
    {
        int first;
        int second;
        int third;
        int fourth;
        int fifth;
        int sixth;

        // All six values must differ, so count must be at least 6 for the loop to end.
        int[] result = new int[6];
        do
        {
            first = UnityEngine.Random.Range(0, count);
            second = UnityEngine.Random.Range(0, count);
            third = UnityEngine.Random.Range(0, count);
            fourth = UnityEngine.Random.Range(0, count);
            fifth = UnityEngine.Random.Range(0, count);
            sixth = UnityEngine.Random.Range(0, count);
        } while (first == sixth || first == second || first == third || first == fourth || first == fifth
        || second == sixth || second == third || second == fourth || second == fifth
        || third == sixth || third == fourth || third == sixth || third == fifth
        || fourth == sixth || fourth == fifth
        || fifth == sixth);
        result[0] = first;
        result[1] = second;
        result[2] = third;
        result[3] = fourth;
        result[4] = fifth;
        result[5] = sixth;
        return result;
    }
}
