// Singletonを便利に使いたいので作ったクラス
public class CutinEffectSetting
{
	
	private int _imageIndex = 0;
	/// <summary>
	/// Each access fetches the instance from SingletonContainer, so every caller reads and writes
	/// the same settings.
	/// </summary>
	public static CutinEffectSetting instance
	{
		get { return SingletonContainer.GetInstance<CutinEffectSetting>(); }
	}
	
	public int imageIndex { 
	    get { return _imageIndex; } 
		private set {_imageIndex = value;}
	}
	
	private bool _isShowLabel = true;
  
	public bool isShowLabel { 
    get { return _isShowLabel; } 
    private set { _isShowLabel = value;}
  }
	
	public string imageName { 
	   // Index 0 maps to "image" and any other index to "subimage" plus the number; for example, 2
	   // gives "subimage2".
	   get {return imageIndex == 0 ? "image" : $"subimage{imageIndex}";}
	}
	
	public void SetCutinSetting(int imageIndex=0 ,bool isShowLabel=true)
	{
		this.imageIndex = imageIndex;
		this.isShowLabel = isShowLabel;
	}
    
  public void Reset()
  {
		// This restores the same values as SetCutinSetting's defaults: image 0 with the label
		// shown.
		SetCutinSetting(0 ,true);
  }


}
