/*
 * Builds a square jigsaw from a sprite: each piece's mesh is merged from four side meshes and
 * UV-mapped to its own cell of the texture. topConnector and rightConnector keep neighbouring
 * sides matching, and each piece's name records its side letters. Pieces go into the static
 * piecesList. SavePiecesPositions writes that list to PlayerPrefs, a continued game reads it back
 * by list order, and the edge-only and show-all toggles walk it.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class PieceGenerator : MonoBehaviour
{
	public Sprite tex;
	public Material sourceMat;
	public SpriteRenderer bgRend;
	public Transform puzzleGrid;

	public MeshFilter topI, topR, topU, rightI, rightR, rightU, botI, botR, botU, leftI, leftR, leftU;
	public GameObject piecePrefab;
	
	private DragScript newPiece;
	private CombineInstance[] combine;
	
	[SerializeField]
	private int cols;
	[SerializeField]
	private int rows;
	
	private bool[,] topConnector, rightConnector;
	
	private MeshFilter topMesh, rightMesh, botMesh, leftMesh;
	
	private char[] pieceSeparator = new char[] { '*' };
	private char[] fieldSeparator = new char[] { '_' };
	private char[] componentSeparator = new char[] { ',' };
	private char[] startTrim = new char[] { '(' };
	private char[] endTrim = new char[] { ')' };
	
	private float startPosX, startPosY, uvOffset, bgYOffset;
	
	/// <summary>
	/// The list is static, so every instance shares it and it outlives them. It is created only in
	/// Start, which must have run before any of the static methods.
	/// </summary>
	private static List<DragScript> piecesList;
	
	private void Start()
	{
		combine = new CombineInstance[4];
		
		if(piecesList == null){ piecesList = new List<DragScript>(); }
	}
	
	public static void DestroyPieces()
	{
		for(int i = 0; i < piecesList.Count; i++){ Destroy(piecesList[i].gameObject); }
		piecesList.Clear();
	}
	
	/// <summary>
	/// Each entry is name_position_rotation followed by '*', for example RIIR_(x, y, z)_(x, y, z,
	/// w)*. Entries are written in list order, which the restore path turns back into grid cells.
	/// </summary>
	public static void SavePiecesPositions()
	{
		string PuzzleData = string.Empty;
		for(int i = 0; i < piecesList.Count; i++)
		{
			PuzzleData = PuzzleData + piecesList[i].name + "_" + piecesList[i].transform.position + "_" + piecesList[i].transform.rotation + "*";
		}
		
		PlayerPrefs.SetString("Image_" + SpriteGenerator.selectedImage, PuzzleData);
	}
	
	public void GeneratePuzzle(int _puzzleSize, bool isContinue)
	{
		cols = _puzzleSize;
		rows = _puzzleSize;
		Generate(isContinue);
	}
	
	private void Generate(bool isContinue)
	{
		topConnector = new bool[rows, cols];
		rightConnector = new bool[rows, cols];
		
		// Centres the grid on zero: for size 4 the start is -1.5, giving columns at -1.5, -0.5,
		// 0.5 and 1.5.
		startPosX = -(rows * 0.5f) + 0.5f;
		startPosY = -(cols * 0.5f) + 0.5f;

		// Half a cell in texture space, 0.125 for size 4; CombineMeshes uses it to centre each
		// piece on its cell.
		uvOffset = 0.5f / cols;

		sourceMat.mainTexture = tex.texture;
		bgRend.sprite = tex;
		// For size 4 the background is scaled to 0.4 and lifted 0.4, and an orthographic size of 4
		// shows 8 units vertically.
		float newScale = 0.1f * cols;
		bgRend.transform.localScale = new Vector3(newScale, newScale, 1);
		
		bgYOffset = 0.1f * cols;
		
		bgRend.transform.position = new Vector3( 0, bgYOffset, 5);

		Camera.main.orthographicSize = cols;

		DragScript.CalculateBoundries();

		bool isEdge = false;
		
		if(!isContinue)
		{
			string topType = string.Empty;
			string rightType = string.Empty;
			string botType = string.Empty;
			string leftType = string.Empty;

			// j walks rows upward and i walks columns within each row, so a piece's list index is
			// j * cols + i.
			for (int j = 0; j < cols; j++)
			{
				for (int i = 0; i < rows; i++)
				{
					isEdge = false;
					
					if (i > 0)
					{
						if (rightConnector[i - 1, j]){ leftMesh = leftU; leftType = "U";}
						else{ leftMesh = leftI; leftType = "I";}
					}
					else{ leftMesh = leftR; leftType = "R"; isEdge = true; }
					
					
					if (i < rows - 1)
					{
						if (Random.Range(0, 2) == 0){ rightConnector[i, j] = true; rightMesh = rightI; rightType = "I"; }
						else{ rightConnector[i, j] = false; rightMesh = rightU; rightType = "U"; }
					}
					else{ rightMesh = rightR; rightType = "R"; isEdge = true; }

					
					if (j < cols - 1)
					{
						if (Random.Range(0, 2) == 0){ topConnector[i, j] = true; topMesh = topI; topType = "I"; }
						else{ topConnector[i, j] = false; topMesh = topU; topType = "U"; }
					}
					else{ topMesh = topR; topType = "R"; isEdge = true;}
					
					if (j> 0)
					{
						if (topConnector[i, j - 1]){ botMesh = botU; botType = "U"; }
						else{ botMesh = botI; botType = "I"; }
					}
					else{ botMesh = botR; botType = "R"; isEdge = true;}
					
					newPiece = Instantiate(piecePrefab, puzzleGrid).GetComponent<DragScript>();
					newPiece.name = leftType + rightType + topType + botType;
					newPiece.transform.position = new Vector2(startPosX + i, startPosY + j + bgYOffset);
	
					CombineMeshes(top: topMesh, right: rightMesh, bot: botMesh, left: leftMesh, target: newPiece.mFilter, posX: i, posY: j);
					
					newPiece.Init();
			
					piecesList.Add(newPiece);
					
					// Any R side makes an edge piece; the Edge tag must exist in the project's
					// tags or this assignment throws.
					if(isEdge){ newPiece.tag = "Edge"; }
				}
			}
		}
		else
		{
			// If nothing was saved under this key, GetString returns an empty string, splitting it
			// yields no entries, and no pieces are built.
			string PuzzleData = PlayerPrefs.GetString("Image_" + SpriteGenerator.selectedImage);
			string[] splitString = PuzzleData.Split(pieceSeparator, System.StringSplitOptions.RemoveEmptyEntries);
			string[] pieceData = new string[3];
			int posX = 0, posY = 0;
			string pos = string.Empty, rot = string.Empty;
			string[] _pos = new string[3];
			string[] _rot = new string[4];
			
			for(int i = 0; i < splitString.Length; i++)
			{
				isEdge = false;
				
				// Rebuilds the grid cell from the entry's list position: for cols 4, entry 6 is
				// column 2, row 1.
				posX = i % cols;
				posY = i / cols;
				
				pieceData = splitString[i].Split(fieldSeparator, System.StringSplitOptions.RemoveEmptyEntries);
				
				// The side letters are read in the order the name was written. Any other letter
				// leaves that side's mesh as it was for the previous piece.
				if(pieceData[0][0] == 'I'){ leftMesh = leftI; }
				else if(pieceData[0][0] == 'U') { leftMesh = leftU; }
				else if(pieceData[0][0] == 'R') { leftMesh = leftR; isEdge = true; }
				
				if(pieceData[0][1] == 'I'){ rightMesh = rightI; }
				else if(pieceData[0][1] == 'U') { rightMesh = rightU; }
				else if(pieceData[0][1] == 'R') { rightMesh = rightR; isEdge = true; }
				
				if(pieceData[0][2] == 'I'){ topMesh = topI; }
				else if(pieceData[0][2] == 'U') { topMesh = topU; }
				else if(pieceData[0][2] == 'R') { topMesh = topR; isEdge = true; }
				
				if(pieceData[0][3] == 'I'){ botMesh = botI; }
				else if(pieceData[0][3] == 'U') { botMesh = botU; }
				else if(pieceData[0][3] == 'R') { botMesh = botR; isEdge = true; }				
				
				newPiece = Instantiate(piecePrefab, puzzleGrid).GetComponent<DragScript>();
				newPiece.name = pieceData[0];
				
				pos = pieceData[1].TrimStart(startTrim);
				pos = pos.TrimEnd(endTrim);
				_pos = pos.Split(componentSeparator, System.StringSplitOptions.RemoveEmptyEntries);

				newPiece.targetPos = new Vector2(startPosX + posX, startPosY + posY + bgYOffset);
				// Vector3 and Quaternion ToString write dots in any culture, so they are read back
				// in the invariant one.
				newPiece.transform.position = new Vector3(float.Parse(_pos[0], CultureInfo.InvariantCulture), float.Parse(_pos[1], CultureInfo.InvariantCulture), float.Parse(_pos[2], CultureInfo.InvariantCulture));

				rot = pieceData[2].TrimStart(startTrim);
				rot = rot.TrimEnd(endTrim);
				_rot = rot.Split(componentSeparator, System.StringSplitOptions.RemoveEmptyEntries);

				newPiece.transform.rotation = new Quaternion(float.Parse(_rot[0], CultureInfo.InvariantCulture), float.Parse(_rot[1], CultureInfo.InvariantCulture), float.Parse(_rot[2], CultureInfo.InvariantCulture), float.Parse(_rot[3], CultureInfo.InvariantCulture));

				piecesList.Add(newPiece);
				
				CombineMeshes(top: topMesh, right: rightMesh, bot: botMesh, left: leftMesh, target: newPiece.mFilter, posX: posX, posY: posY);
				
				newPiece.CheckIfInPlace();
				
				if(isEdge){ newPiece.tag = "Edge"; }				
			}
		}
	}

	private void CombineMeshes(MeshFilter top, MeshFilter right, MeshFilter bot, MeshFilter left, MeshFilter target, int posX, int posY)
	{
		combine[0].mesh = top.sharedMesh;
		combine[0].transform = top.transform.localToWorldMatrix;
		combine[1].mesh = right.sharedMesh;
		combine[1].transform = right.transform.localToWorldMatrix;
		combine[2].mesh = bot.sharedMesh;
		combine[2].transform = bot.transform.localToWorldMatrix;
		combine[3].mesh = left.sharedMesh;
		combine[3].transform = left.transform.localToWorldMatrix;
		
		target.mesh = new Mesh();
		target.mesh.CombineMeshes(combine, true, true);
		target.transform.localScale = Vector3.one;

		Vector3[] vertices = target.mesh.vertices;
		Vector2[] uvs = new Vector2[vertices.Length];

		// Vertex coordinates are divided by the grid size and shifted into the piece's cell. For
		// size 4, posX 1 and a vertex at x = -0.5, u = -0.125 + 0.25 + 0.125 = 0.25, and at x =
		// 0.5, u = 0.5. For posY 0, v runs from 0 to 0.25.
		float posXoffset = (float)posX / cols + uvOffset;
		float posYoffset = (1f + posY) / rows - uvOffset;

		for (int i = 0; i < vertices.Length; i++){ uvs[i] = new Vector2(vertices[i].x / cols + posXoffset, vertices[i].y / rows + posYoffset); }

		target.mesh.uv = uvs;
		
	}
	
	/// <summary>
	/// Deactivates every piece not tagged Edge; ShowAll later reactivates the whole list.
	/// </summary>
	public static void ShowEdgesOnly()
	{
		for(int i = 0; i < piecesList.Count; i++)
		{
			if(piecesList[i].tag != "Edge")
			{
				piecesList[i].gameObject.SetActive(false);
			}
		}
	}
	
	public static void ShowAll()
	{
		for(int i = 0; i < piecesList.Count; i++){ piecesList[i].gameObject.SetActive(true); }
	}
}
