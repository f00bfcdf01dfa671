/*
 * Orders notify file names by numbers taken from the name without its extension, larger values
 * first, as a non-generic IComparer. The name must split on '-' into exactly four parts; the first
 * part is ignored and parts 1 to 3 must parse as integers, compared as part 3, then part 1, then
 * part 2.
 */
namespace CalroVex.CommonComponents.UI;
using System.Collections;
using System.IO;

/// <summary>
/// This class is used a custom comparer for sorting based on name and datetime.
/// </summary>
public class SortNotifyFileNames : IComparer
    {
    int IComparer.Compare(object a, object b)
        {
        int rslt = 0;
        // Null arguments, a part count other than four, or any part that fails to parse leave rslt
        // at 0, so such names compare as equal to anything.
        if (a != null && b != null)
            {
            string fileNameA = Path.GetFileNameWithoutExtension(a.ToString());
            string fileNameB = Path.GetFileNameWithoutExtension(b.ToString());
            if (fileNameA != null && fileNameB != null)
                {
                string[] fileA = fileNameA.Split(new char[] { '-' });
                string[] fileB = fileNameB.Split(new char[] { '-' });
                int[] partA = new int[3];
                int[] partB = new int[3];
                if (fileA.Length == 4 && fileB.Length == 4)
                    {
                    // Example: X-10-30-5 against X-9-45-5 has part 3 equal at 5, then part 1 of 10
                    // above 9, giving -1, so the first name sorts before the second; names equal
                    // in all three numbers return 0.
                    if (int.TryParse(fileA[1], out partA[0]) && int.TryParse(fileA[2], out partA[1]) && int.TryParse(fileA[3], out partA[2]) &&
                        int.TryParse(fileB[1], out partB[0]) && int.TryParse(fileB[2], out partB[1]) && int.TryParse(fileB[3], out partB[2]))
                        {
                        // sort on the date part
                        if (partA[2] < partB[2])
                            {
                            rslt = 1;
                            }
                        else if (partA[2] > partB[2])
                            {
                            rslt = -1;
                            }
                        // date parts identical so check hours
                        else if (partA[0] < partB[0])
                            {
                            rslt = 1;
                            }
                        else if (partA[0] > partB[0])
                            {
                            rslt = -1;
                            }
                        // date and hours are identical so check minutes
                        else if (partA[1] < partB[1])
                            {
                            rslt = 1;
                            }
                        else if (partA[1] > partB[1])
                            {
                            rslt = -1;
                            }
                        }
                    }
                }
            }
        return rslt;
        }
    }
