using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// お知らせ情報
    ///</summary>
    public interface NewsDataEntity : IdentifiableEntity
    {
        // <summary>タイトル
        string title { get; set; }

        // <summary>説明文1
        string description1 { get; set; }

        // <summary>説明文2
        string description2 { get; set; }

        // <summary>説明文3
        string description3 { get; set; }

        // <summary>説明文4
        string description4 { get; set; }

        // <summary>platform
        int platform { get; set; }

        // <summary>imageName
        string imageName { get; set; }

        // <summary>imageUrl1
        string imageUrl1 { get; set; }

        // <summary>imageUrl2
        string imageUrl2 { get; set; }

        // <summary>imageUrl3
        string imageUrl3 { get; set; }

        // <summary>popup
        bool popup { get; set; }

        // <summary>isOpen
        bool isOpen { get; set; }

        // <summary>開始日
        string startAt { get; set; }

        // <summary>終了日
        string endAt { get; set; }
    }
}
