/*
 * Builds a walkability grid over this object's renderer bounds and runs A* searches on it. Scan
 * casts one ray down per cell, records the hit height, marks cells walkable or difficult by the
 * hit object's layer, then removes walkability near non-walkable cells. The lookup methods depend
 * on the grid and corner Scan sets up, and SeekPath runs Scan itself when no grid exists.
 * ChangeNode edits the grid at run time.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

public class BuildNavMesh : MonoBehaviour {

	public float cellSize = 1f;

	public int wallExtend =2;
	/// <summary>
	/// Wall-clock limit in milliseconds for one SeekPath search.
	/// </summary>
	public float maxSeekTime = 500f;
	private int width;
	private int height;

	public GridCell[,] cells;

	private Bounds bounds;
	private Vector3 topLeftCorner;

	public LayerMask walkableLayer;
	public LayerMask difficultLayer;

	public static BuildNavMesh instance;

	/// <summary>
	/// Yields lazily, column by column; before Scan, width and height are zero, so it yields
	/// nothing.
	/// </summary>
	public IEnumerable<GridPosition> allWalkableCells {
		get { for(var x = 0; x < width; x++)
				for(var y = 0; y < height; y++) {
					var pos = new GridPosition { x = x, y = y };
					if(GetCell(pos).walkable)
						yield return pos;
				}
		}
	}

	public IEnumerable<GridPosition> allDifficultCells {
		get { for(var x = 0; x < width; x++)
			for(var y = 0; y < height; y++) {
				var pos = new GridPosition { x = x, y = y };
				if(GetCell(pos).difficult)
					yield return pos;
			}
		}
	}

	public GridCell GetCell(GridPosition gridPosition) {
		return cells[gridPosition.x, gridPosition.y];
	}

	void Awake() {
		instance = this;
		
		renderer.enabled = false;
	}
	
	public void Scan() {
		bounds = renderer.bounds;

		// Minimum corner in x and z but the top of the bounds in y, so downward rays of length
		// size.y span the whole volume.
		topLeftCorner = bounds.center - bounds.extents
			+ new Vector3(0, bounds.size.y, 0);

		width = Mathf.RoundToInt(bounds.size.x / cellSize);
		height = Mathf.RoundToInt(bounds.size.z / cellSize);

		cells = new GridCell[width, height];

		for(var x = 0; x < width; x ++) {
			for(var y = 0; y < height; y ++) {

				var position = topLeftCorner
					+ new Vector3(x * cellSize, 0, y * cellSize);

				var n = new GridCell();
				cells[x, y] = n;
				RaycastHit hit;

				if(Physics.Raycast(position, -Vector3.up, out hit, bounds.size.y)) {
					n.height = hit.point.y;

					if(((1 << hit.collider.gameObject.layer) & walkableLayer) != 0) {
						n.walkable = true;
						n.difficult = false;
					}
					// Checked second, so a layer in both masks makes the cell difficult.
					if(((1 << hit.collider.gameObject.layer) & difficultLayer) != 0) {
						n.walkable = true;
						n.difficult = true;
					}
				}
			}
		}

		// Cells are gathered first and cleared afterwards, so this pass reads only the raycast
		// results and one cleared cell cannot cascade to others.
		var notWalkableCells = new List<GridPosition>();
		
		for(int x = 0; x < width; x ++) {
			for(int y = 0; y < height; y ++) {
				var position = new GridPosition {
					x = x,
					y = y
				};
				// Both windows include the cell itself. With wallExtend 2, a cell is dropped when
				// any cell in its 5x5 square is non-walkable, unless every cell in that square is
				// difficult.
				if(GetNeighbours(position, wallExtend).Select(cell => GetCell(cell)).Any(gc => gc.walkable == false)) {
					if(GetNeighbours(position, 2).Select(cell => GetCell(cell)).Any(gc => gc.difficult == false)) {
						notWalkableCells.Add(position);
					}
				}
			}
		}
		
		foreach(var position in notWalkableCells) {
			GetCell(position).walkable = false;
		}
	}

	/// <summary>
	/// Returns the (2·distance+1) square around gridPosition, the centre included, clipped to the
	/// grid; at (0,0) with distance 2 that gives 9 positions.
	/// </summary>
	public List<GridPosition> GetNeighbours(GridPosition gridPosition, int distance = 2) {
		var allPositions = new List<GridPosition>();

		for(var x = -distance; x <= distance; x ++) {
			for(var y = - distance; y <= distance; y ++) {

				var pos = gridPosition + new GridPosition {
					x = x,
					y = y
				};

				if(pos.x < 0 || pos.y < 0 || pos.x >= width || pos.y >= height)
					continue;

				allPositions.Add(pos);
			}
		}

		return allPositions;
	}


	/// <summary>
	/// Floors the offset from the corner: with cellSize 1 and corner x of -10, world x 3.7 maps to
	/// column 13. There is no range check, so GetCell throws on points outside the grid.
	/// </summary>
	public GridPosition GetGridPosition(Vector3 worldPosition) {
		worldPosition -= topLeftCorner;
		
		
		return new GridPosition {
			x = Mathf.FloorToInt(worldPosition.x / cellSize),
			y = Mathf.FloorToInt(worldPosition.z / cellSize)
		};
	}

	public Vector3 GetWorldPosition(GridPosition gridPosition) {
		Vector3 vec =  new Vector3(gridPosition.x * cellSize,

		                         GetCell(gridPosition).height ,
		                         gridPosition.y * cellSize);
			
			vec = vec + new Vector3(topLeftCorner.x,0, topLeftCorner.z);
			return vec;
	}

	private float GetWeightOfMovingBetween(GridPosition p1, GridPosition p2) {
		if(GetCell(p2).difficult) {
			return 3f;
		}
		return 1f;
	}

	void OnDrawGizmosSelected() {
		if(cells == null || width == 0 || height == 0)
			return;

		for(int x = 0; x < width; x ++) {
			for(int y = 0; y < height; y ++) {

				var cell = cells[x, y];

				if(cell.difficult)
					Gizmos.color = Color.yellow;
				else if(cell.walkable)
					Gizmos.color = Color.blue;
				else 
					Gizmos.color = Color.red;

				var position = topLeftCorner + new Vector3((x + .5f)* cellSize, 0, (y + .5f) * cellSize);
				position.y = cell.height;

				Gizmos.DrawCube(position, Vector3.one * cellSize * .7f);
			}
		}
	}

	public class GridCell {
		public bool walkable;
		public float height;
		public bool difficult;
	}
	
	/// <summary>
	/// Hashing XORs x and y, so (1,2) and (2,1) share a hash, but Equals still tells them apart.
	/// </summary>
	public struct GridPosition {
		public static GridPosition zero = default(GridPosition);

		public override string ToString() {
			return string.Format("[GridPosition {0}, {1}]", x, y);
		}

		public int x;
		public int y;

		public int Distance(GridPosition other) {
			return Mathf.Abs(other.x - x) + Mathf.Abs(other.y - y);
		}
		
		public override bool Equals(object obj) {
			if(!(obj is GridPosition))
				return false;
			
			var other = (GridPosition)obj;
			
			return other.x == x && other.y == y;
		}

		public override int GetHashCode() {
			return x.GetHashCode() ^ y.GetHashCode();
		}

		public static GridPosition operator +(GridPosition p1, GridPosition position) {
			return new GridPosition {
				x = p1.x + position.x,
				y = p1.y + position.y
			};
		}

		public static bool operator ==(GridPosition p1, GridPosition p2) {
			return p1.Equals(p2);
		}
		
		public static bool operator !=(GridPosition p1, GridPosition p2) {
			return !p1.Equals(p2);
		}
	}
	
	/// <summary>
	/// g_score starts at float.MaxValue, so the first relaxation always replaces it; the default
	/// cameFrom marks the end of path rebuilding.
	/// </summary>
	public class Node {
		public float f_score;
		public float g_score = float.MaxValue;
		public GridPosition cameFrom = GridPosition.zero;
	}

	public interface IVisualizeGrid {
		void Visualize(BuildNavMesh builder, GridPosition position);
	}
	
	
	/// <summary>
	/// Flips the cell under NodePosition and gives all cells in the 7x7 square around it that same
	/// new walkability, whatever they held before.
	/// </summary>
	public void ChangeNode(Vector3 NodePosition) {
		var gridPos = GetGridPosition(NodePosition);
		var cell = GetCell(gridPos);
		if(cell.walkable == false) {
			cell.walkable = true;
			foreach(var position in GetNeighbours(gridPos,3)) {
				GetCell(position).walkable = true;
			}
		}
		else if(cell.walkable == true){
			cell.walkable = false;
			foreach(var position in GetNeighbours(gridPos,3)) {
				GetCell(position).walkable = false;
			}
		}
	}

	
	/// <summary>
	/// Calls onComplete once with the world path on success; if the open set empties or maxSeekTime
	/// passes first, it is never called.
	/// </summary>
	public void SeekPath(Vector3 startPosition, Vector3 endPosition, Action<IEnumerable<Vector3>> onComplete) {

		if(cells == null)
			Scan();

		onComplete = onComplete ?? (path => {});

		var startGridPosition = GetGridPosition(startPosition);
		var targetGridPosition = GetGridPosition(endPosition);
		var t = GetGridPosition(endPosition);

		// For an unwalkable target, searches the 21x21 window for the nearest walkable cell by
		// Manhattan distance, where strict < keeps the first found on ties, and moves endPosition
		// there. If none is found, the target is unchanged.
		if(GetCell(targetGridPosition).walkable == false) {
			var min = float.MaxValue;
			for(var a = -10; a <= 10; a ++) {
				for(var b = -10; b <= 10; b ++) {
					var neighbour = targetGridPosition + new GridPosition() {
						x = a,
							y = b
					};

					if(neighbour.x < 0 || neighbour.y < 0 || neighbour.x >= width || neighbour.y >= height)
						continue;
					
					if(GetCell(neighbour).walkable && neighbour.Distance(targetGridPosition) < min) {
						
						min = neighbour.Distance(targetGridPosition);
						endPosition = GetWorldPosition(neighbour);
						t = neighbour;
					}
				}
			}
			if(t != targetGridPosition) {
				targetGridPosition = t;
			}
		}

		var allVisitedNodes = new Dictionary<GridPosition, Node>();
		var allNodes = new Dictionary<GridPosition, Node>();
		var currentlyCheckingNodes = new Dictionary<GridPosition, Node>();

		var startCell = new Node {
			f_score = (targetGridPosition).Distance(startGridPosition),
			g_score = 0f,
		};

		allNodes[startGridPosition] = startCell;
		currentlyCheckingNodes[startGridPosition] = startCell;

		// while there are nodes in the openlist
		var startTime = DateTime.Now;

		while(currentlyCheckingNodes.Count > 0) {

			if((DateTime.Now - startTime).TotalMilliseconds > maxSeekTime) {
				break;
			}

			// go through all the openlist nodes
			// get node with lowest f_score
			var q = currentlyCheckingNodes.Aggregate((c, n) => c.Value.f_score < n.Value.f_score ? c : n);

			currentlyCheckingNodes.Remove(q.Key);
			allVisitedNodes[q.Key] = q.Value;

			if(q.Key == targetGridPosition) {
				
				var path = new List<Vector3>();
				
				Node current = q.Value;
				
				// Follows cameFrom back from the target, inserting each predecessor at the front.
				// For start A → B → target C this gives [A, B, endPosition].
				path.Add(endPosition);
				while(current != null && current.cameFrom != GridPosition.zero) {
					path.Insert(0, GetWorldPosition(current.cameFrom));
					current = allNodes[current.cameFrom];
				}

				// we found our target
				onComplete(path);
				
				return;
			}
			
			// go through all its neighbours
			// get neighbours that are walkable only
			foreach(var neighbour in GetNeighbours(q.Key, 2).Where(c => GetCell(c).walkable)) {
				// Neighbours come from the 5x5 square, so a step can move up to two cells per
				// axis; closed cells, q included, are skipped.
				if(allVisitedNodes.ContainsKey(neighbour)) {
					continue;
				}
				
				var tentative_g_score = q.Value.g_score + GetWeightOfMovingBetween(q.Key, neighbour);

				Node newNeighbour;

				if(!currentlyCheckingNodes.TryGetValue(neighbour, out newNeighbour)) {
					newNeighbour = new Node();
					allNodes[neighbour] = newNeighbour;
					currentlyCheckingNodes[neighbour] = newNeighbour;
				}

				// Keeps the cheaper route; f is g plus the Manhattan distance to the target.
				if(newNeighbour.g_score > tentative_g_score) {
					newNeighbour.g_score = tentative_g_score;
					newNeighbour.cameFrom = q.Key;
					newNeighbour.f_score = tentative_g_score + (neighbour).Distance(targetGridPosition);
				}
			}
		}
	}
}
