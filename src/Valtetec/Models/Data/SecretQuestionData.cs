/*
 * Registers secret question records in MasterDataManager by id and reads them back as a list or by
 * id; the lookups return what SetDataList registered.
 */
using System.Collections.Generic;
using UnityEngine;
using Valtetec.Models;
using System;
namespace Valtetec.Models.Data
{
	[Serializable]
	public class SecretQuestionData : SecretQuestionDataGenerated
	{					
		public SecretQuestionData ()
		{
		}

		public static void SetDataList( List<SecretQuestionData> dataList )
		{
			MasterDataManager.instance.SetDataListById( dataList );
		}

		public static List<SecretQuestionData> GetDataList()
		{
			return MasterDataManager.instance.GetIdDataList<SecretQuestionData>();
		}

		public static SecretQuestionData GetDataById( int id )
		{
			return MasterDataManager.instance.GetDataById<SecretQuestionData>( id );
		}
	}
}
