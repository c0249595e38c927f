/*
 * Round-trips an undo store through XStorageManager and checks what comes back. The test builds a
 * store with a return count of 2 and two snapshots whose values differ. It writes the store under
 * a name with the flag true, then reads it back the same way and compares the snapshots field by
 * field. A read with the flag false, or of a name never written, gives null.
 */
using UnityEngine;
using XFramework;
using Xunit;

namespace Tests
{
    public class StorageTests
    {
        [Fact]
        public void MapDataIsWrittenAndReadBackAndAMissingFileGivesNull()
        {
            XStorageManager storage = new GameObject("Storage").AddComponent<XStorageManager>();
            XMapStorageData data = new XMapStorageData();
            data.Init();
            data.ReturnCount = 2;
            for (int i = 1; i <= 2; i++)
            {
                XMapItem item = new XMapItem();
                // 7 * i puts 7 in cell 1 and 14 in cell 2, so the two snapshots can be told apart
                // after reading.
                item.CheckBoard[i] = 7 * i;
                item.PrepPoints[1] = i;
                item.ShatteredCount = i;
                item.TransformCount = i + 1;
                item.ReplaceCount = i + 2;
                item.SevenMultiple = 7;
                item.Score = 100 * i;
                data.AddItem(item);
            }

            // Write and read use the same name and the same true flag.
            storage.Write(data, "storageTest", true);
            XMapStorageData read = storage.Read<XMapStorageData>("storageTest", true);

            Assert.Equal(2, read.ReturnCount);
            Assert.Equal(2, read.ItemCount);
            for (int i = 0; i < 2; i++)
            {
                // The snapshots come back in the order they were added.
                XMapItem expected = data.ItemData[i];
                XMapItem actual = read.ItemData[i];
                Assert.Equal(expected.CheckBoard, actual.CheckBoard);
                Assert.Equal(expected.PrepPoints, actual.PrepPoints);
                Assert.Equal(new int[] { expected.ShatteredCount, expected.TransformCount, expected.ReplaceCount, expected.SevenMultiple, expected.Score },
                    new int[] { actual.ShatteredCount, actual.TransformCount, actual.ReplaceCount, actual.SevenMultiple, actual.Score });
            }
            // The same name read with the flag false gives null, so the flag must match between
            // write and read.
            Assert.Null(storage.Read<XMapStorageData>("storageTest", false));
            Assert.Null(storage.Read<XMapStorageData>("noSuchFile", true));
        }
    }
}
