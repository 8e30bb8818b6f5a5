using System;
using UnityEngine;

namespace MeldaNia.Sound
{
	/// <summary>
	/// AudioClip Stream
	/// </summary>
	public class AudioClipStream : IDisposable
	{
		/// <summary>
		/// Core処理用ハンドル
		/// </summary>
		private IntPtr handle;

		/// <summary>
		/// 波形データの総サンプル数
		/// </summary>
		private int lengthSamples;

		/// <summary>
		/// 音のチャンネル数 1:モノラル 2:ステレオ
		/// </summary>
		private int channels;

		/// <summary>
		/// サンプリング周波数
		/// </summary>
		private int frequency;

		/// <summary>
		/// AudioClip本体
		/// </summary>
		private AudioClip audioClip;

		/// <summary>
		/// デコードしたサンプル数
		/// </summary>
		private int decodedSampleCount;

		/// <summary>
		/// 読込と位置変更を排他制御するオブジェクト
		/// </summary>
		private object lockObject;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="oggFilePath">oggファイルのパス</param>
		public AudioClipStream(string oggFilePath)
		{

			readPosition = -1;

			// ファイルからストリームを開く
			int result = OggDecoderCaller.OpenResourceFromFile(oggFilePath, out handle, out lengthSamples, out channels, out frequency);
			if (result != 0)
			{
				throw new System.IO.IOException();
			}

			audioClip = null;
			readPosition = -1;
			decodedSampleCount = 0;
			lockObject = new object();
		}

		/// <summary>
		/// ファイル読み込みポジション
		/// </summary>
		private int readPosition;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="oggData">oggデータ</param>
		public AudioClipStream(byte[] oggData)
		{

			readPosition = -1;

			// メモリからストリームを開く
			int result = OggDecoderCaller.OpenResourceFromMemory(oggData, oggData.Length, out handle, out lengthSamples, out channels, out frequency);
			if (result != 0)
			{
				throw new System.IO.IOException();
			}

			audioClip = null;
			readPosition = -1;
			decodedSampleCount = 0;
			lockObject = new object();
		}

		/// <summary>
		/// 総サンプル数を返す
		/// </summary>
		public int LengthSamples
		{
			get
			{
				return lengthSamples;
			}
		}

		/// <summary>
		/// これまでにデコードしたサンプル数を返す
		/// </summary>
		public int DecodedSampleCount
		{
			get
			{
				return decodedSampleCount;
			}
		}

		/// <summary>
		/// AudioClipを取得する
		/// </summary>
		/// <param name="name">AudioClipの名前</param>
		/// <param name="is3D">3Dかどうか</param>
		/// <returns>AudioClip本体</returns>
		public AudioClip GetAudioClip( string name, bool is3D )
		{
			// AudioClipを生成する
			if( audioClip == null )
			{
				// The clip is created once as a streamed clip, and its callbacks are bound to this
				// instance.
				audioClip = AudioClip.Create( name, lengthSamples, channels, frequency, is3D, true, OnDataRead, OnChangePosition );
			}
			
			return audioClip;
		}

		/// <summary>
		/// AudioClipのデータ読込時に呼ばれる
		/// </summary>
		/// <param name="data">読込先の配列</param>
		private void OnDataRead( float[] data )
		{

			// data.Length counts interleaved floats, so this is frames per channel: 4096 floats in
			// stereo give 2048.
			int samples = data.Length / channels;

			// 波形データの読込
			int decodedRaws = 0;
			if( handle != IntPtr.Zero )
			{
				lock( lockObject )
				{
					// A readPosition of -1 means no position change since the last read; otherwise
					// it is the target set by OnChangePosition. The lock is the one Dispose takes,
					// so closing the handle and reading never run together.
					decodedRaws = OggDecoderCaller.ReadResource( handle, data, samples, readPosition, 0 );
				}
			}

			int decodedFloats = decodedRaws * channels;
			int lengthFloats = data.Length - decodedFloats;

			// 読み込めない部分を0で埋める
			if( lengthFloats > 0 )
			{
				// Fills the part the decoder did not write with silence. For example, if 500 of
				// 2048 stereo frames decode, 1000 floats are kept and 3096 are cleared.
				Array.Clear( data, decodedFloats, lengthFloats );
			}
			
			// デコード位置の更新
			if( readPosition > -1 )
			{
				// After a position change, the count restarts from the new position instead of
				// adding to the old total.
				decodedSampleCount = readPosition + decodedRaws;
			}
			else
			{
				decodedSampleCount += decodedRaws;
			}
			
			// Clears the pending position so the next read carries on from where this one stopped.
			readPosition = -1;
		}
		
		/// <summary>
		/// AudioClipのループ等、再生位置が変わったときに呼ばれる
		/// </summary>
		/// <param name="newPosition">次の位置</param>
		private void OnChangePosition( int newPosition )
		{
			// This only records the position; it takes effect on the next OnDataRead.
			readPosition = newPosition;
		}
		
		/// <summary>
		/// ストリームを閉じる
		/// </summary>
		public void Close()
		{
			Dispose();
		}

		#region Finalize
		/// <summary>
		/// デストラクタ
		/// </summary>
		~AudioClipStream()
		{
			Dispose();
		}
		#endregion

		#region Dispose
		/// <summary>
		/// AudioClipStreamを解体する
		/// </summary>
		public void Dispose()
		{
			if( handle != IntPtr.Zero )
			{
				lock( lockObject )
				{
					OggDecoderCaller.CloseResource( handle );
					// Zeroing the handle means Close, Dispose and the finalizer release it only
					// once.
					handle = new IntPtr( 0 );
				}
			}
		}
		#endregion
	}
}
