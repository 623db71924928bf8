/*
 * Tests that a second music player placement, as after a scene reload, leaves only one object
 * tagged MM in the scene.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    [Collection("Scene")]
    public class MusicTests : SceneTest
    {
        [Fact]
        public void MusicPlayerKeepsOneMusicObjectAcrossReloads()
        {
            GameObject music = new GameObject("Music");
            music.tag = "MM";
            GameObject musicPlayer = new GameObject("MusicPlayer");
            musicPlayer.AddComponent<continuesound>().musicPrefab = music.transform;

            Object.Instantiate(musicPlayer, new Vector3(), Quaternion.identity);
            Object.Instantiate(musicPlayer, new Vector3(), Quaternion.identity);

            GameObject found = GameObject.FindGameObjectWithTag("MM");
            Assert.Equal("Music", found.name);
            // Once that object is destroyed, no other MM object remains, so the second player made
            // none.
            Object.Destroy(found);
            Assert.Null(GameObject.FindGameObjectWithTag("MM"));
        }
    }
}
