/*
 * Posts a message to LINE by delegating to the LineUtil singleton's Post.
 */
using UnityEngine;

public class ShareUtil {
	
	public static void ShareLineMsg (string message){
		LineUtil.instance.Post( message );
	}
}
