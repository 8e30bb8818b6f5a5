/*
 * Copies an assigned clip's decoded samples into a .gdipcm file under the data folder, as a
 * coroutine started from Start, holding a header of samples, channels and frequency followed by
 * the interleaved floats.
 */
using System;
using System.IO;
using  UnityEngine;
using System.Collections;


namespace MeldaNia.Sound
{
	/// <summary>
	/// GDIPCMファイル作るだけ
	/// </summary>
	public class OggToGdipcm : MonoBehaviour {

		[SerializeField]
		AudioClip oggClip;

		void Start()
		{
			StartCoroutine(CreateGdiPcmFromOggClip());
		}

		IEnumerator CreateGdiPcmFromOggClip(  )
		{
			if( oggClip!=null ){	
				yield return null;

				Debug.Log("Length Samples: " + oggClip.samples);
				Debug.Log("Channels: "  + oggClip.channels );
				Debug.Log("Frequency: " + oggClip.frequency );
				Debug.Log("name; "+ oggClip.name );


				yield return null;


				// One float per sample per channel, so a 2-channel clip of 44100 samples needs
				// 88200 floats.
				float[] pcm = new float[ oggClip.samples * oggClip.channels ];

				yield return null;
				oggClip.GetData(pcm,0);
			
				yield return null;

				string filePath = System.IO.Path.Combine(Application.dataPath, oggClip.name + ".gdipcm" );
				Debug.Log( "Save To " + filePath  );

				using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
				using( BinaryWriter bw = new BinaryWriter(fs) )
				{
					// A reader must take these three ints in this order before the floats.
					bw.Write( oggClip.samples );
					bw.Write( oggClip.channels );
					bw.Write( oggClip.frequency );

					for( int i=0; i<pcm.Length; i++  ){
						bw.Write( pcm[i] );
						// Yields after each 10000th float; at i = 9999 of 88200 it logs 11 %.
						if(i%10000==9999){

							Debug.Log("Sound: "+pcm[i] );
							Debug.Log( "Progress: "+(int)((float)i/(float)pcm.Length * 100f) + " %"  );

							yield return null;
						}
					}
				}
				Debug.Log( "Progress: "+(int)( 100 ) + " %"  );

			}
			yield return null;
		}
	}
}
