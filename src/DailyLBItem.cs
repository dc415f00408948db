/*
 * Displays one leaderboard row: rank, score, name and an avatar texture on a mesh. Setup takes a
 * LeaderboardEntry and either applies the entry's avatar texture or clears the previous one.
 * GetAvatar is a coroutine that copies a Steam avatar image into a new RGBA32 texture and applies
 * it with the same 180 degree turn.
 */
using System.Collections;
using Steamworks;
using TMPro;
using Shapes;
using UnityEngine;

public class DailyLBItem : MonoBehaviour
{
    [SerializeField] private TextMeshPro _rank; 
    [SerializeField] private TextMeshPro _score; 
    [SerializeField] private TextMeshPro _name; 
    [SerializeField] private MeshRenderer _avatar;
    [SerializeField] private Polygon bg;


    public void Setup(LeaderboardEntry entry)
    {
        _rank.text = entry.rank.ToString();
        _score.text = entry.score.ToString();
        _name.text = entry.userName;

        SetAvatar(entry.avatar);
    }
    
    private void SetAvatar(Texture2D avatarTexture)
    {
        if (avatarTexture != null)
        {
            _avatar.material.SetTexture("_MainTex", avatarTexture);
            // Turns the textured avatar 180 degrees about Z to show the Steam image the right way
            // up; the else branch clears the texture and rotation for reused rows.
            _avatar.transform.localRotation = Quaternion.Euler(0, 0, 180);
        }
        else
        {
            _avatar.material.SetTexture("_MainTex", null);
            _avatar.transform.localRotation = Quaternion.identity;
        }
        
    }
    
    /// <summary>
    /// First reads the image size, then the raw pixels at 4 bytes each; a 64x64 avatar, for
    /// example, needs 64 * 64 * 4 = 16384 bytes. If either call fails, it logs and stops without
    /// touching the avatar.
    /// </summary>
    private IEnumerator GetAvatar(int avatarID)
    {
        uint width, height;
            if (!SteamUtils.GetImageSize(avatarID, out width, out height))
            {
                Debug.LogError("Impossible de récupérer la taille de l'avatar !");
                yield break;
            }

            byte[] avatarData = new byte[width * height * 4]; // 4 pour RGBA
            if (!SteamUtils.GetImageRGBA(avatarID, avatarData, (int)(width * height * 4)))
            {
                Debug.LogError("Impossible de récupérer l'avatar !");
                yield break;
            }

            Texture2D avatarTexture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false);
            // The bytes are already in the RGBA32 layout of the texture, so they load directly.
            // Apply uploads them before the material uses the texture.
            avatarTexture.LoadRawTextureData(avatarData);
            avatarTexture.Apply();

            _avatar.material.SetTexture("_MainTex", avatarTexture);
            _avatar.transform.localRotation = Quaternion.Euler(0, 0, 180);
    }
}
