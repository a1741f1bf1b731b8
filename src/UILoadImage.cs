/*
 * Loads an image into a texture on a button click, reading the URL from the url field. A file
 * named after the URL's last path segment under the persistent data path acts as a cache: it is
 * checked before downloading and written after a successful download.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using PG;

public class UILoadImage : MonoBehaviour 
{
	public UITexture m_texture;

	public UIButton m_button;

	public string url = "http://www.images.example/wp-content/uploads/2014/08/Foxmail20140814_1.png";

	void Awake () 
	{
		// The click delegate's single parameter is bound to this component's url field, so
		// LoadImage receives the field's value at click time.
		EventDelegate onClick = new EventDelegate(this, "LoadImage");
		onClick.parameters[0] = new EventDelegate.Parameter(this, "url");
		m_button.onClick.Add (onClick);
	}

	public void LoadImage(string url)
	{
		if (string.IsNullOrEmpty (url)) {
			return;
		}

		StartCoroutine (WWWLoadImage (url));
	}

	IEnumerator WWWLoadImage(string url)
	{
		string filename = GetFileName (url);

		PGDebug.Log (Application.persistentDataPath + "/" + filename);
		if (File.Exists (Application.persistentDataPath + "/" + filename)) {
			
			WWW image = new WWW (Application.persistentDataPath + "/" + filename);
			
			yield return image;
			
			if(image.error != null)
			{
				PGDebug.LogError(image.error + "----加载图片失败");
				yield break;
			}
			
			m_texture.mainTexture = image.texture;
			yield break;
		}
		
		WWW post = new WWW (url);

		yield return post;

		if(post.error != null)
		{
			PGDebug.LogError(post.error + "下载图片失败");
			yield break;
		}
		
		m_texture.mainTexture = post.texture;

		// The downloaded texture is re-encoded as PNG before saving, whatever the source format.
		byte[] bytes = post.texture.EncodeToPNG();

		File.WriteAllBytes (Application.persistentDataPath + "/" +filename, bytes);
	}

	//根据url截取文件名 filename
	public static string GetFileName(string url)
	{
		if (string.IsNullOrEmpty(url)) {
			return null;
		}

		return Path.GetFileName (url);
	}
}
