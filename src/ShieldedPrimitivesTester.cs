/*
 * A Unity debug GUI that shows shielded_int and shielded_float values beside plain copies, with
 * text fields for new numbers. Pressing UPDATE writes the parsed numbers into both the shielded
 * and the plain fields.
 */
using UnityEngine;

public class ShieldedPrimitivesTester : MonoBehaviour
{
	private int _a;
	private float _x;

	private int tint;
	private float tfloat;

	private shielded_int a = 1289;
	private shielded_float x = 1.0f;

	private float xab = 1.0f;
	private shielded_float xyz = 1.0f;

	private void OnGUI()
	{
		GUILayout.BeginVertical();
		
		GUILayout.Label( "shielded_int a: " + a );
		GUILayout.Label( "int a: " + _a );
		int.TryParse( GUILayout.TextField( tint.ToString() ), out tint );

		GUILayout.Label( "shielded_float x: " + x );
		GUILayout.Label( "float x: " + _x );
		float.TryParse( GUILayout.TextField( tfloat.ToString() ), out tfloat );

		// TryParse leaves 0 when the field is empty or invalid, so nothing throws while
		// the GUI is drawn.
		float.TryParse( GUILayout.TextField( xab.ToString() ), out xab );
		// A shielded_float field cannot be an out float argument, so the parse goes through a
		// local, and the implicit conversion stores it back masked.
		float parsedXyz;
		float.TryParse( GUILayout.TextField( xyz.ToString() ), out parsedXyz );
		xyz = parsedXyz;

		if ( GUILayout.Button( "UPDATE" ) )
		{
			_a = a = tint;
			_x = x = tfloat;
		}

		GUILayout.EndVertical();
	}
}
