/*
 * Builds tile map render meshes chunk by chunk. Build walks the chunk grid of each non-empty
 * layer, picks the chunks to rebuild, clears their meshes and hands each one to BuildForChunk.
 * BuildForChunk turns the chunk's sprite ids into vertex, UV, colour and per-material index lists
 * and writes them into one mesh, with a submesh for each material actually used. Vertex colours
 * are either a single flat colour or blended from a per-chunk grid of corner colours.
 */
using UnityEngine;
using System.Collections.Generic;

namespace tk2dRuntime.TileMap
{
	public static class RenderMeshBuilder
	{
		public static void BuildForChunk(tk2dTileMap tileMap, SpriteChunk chunk, ColorChunk colorChunk, bool useColor, bool skipPrefabs, int baseX, int baseY)
		{
			// Each chunk builds its own mesh, using multiple submeshes
			// to account for the multiple materials a tilemap can be built out of.
			
			
			
			List<Vector3> vBuffer = new List<Vector3>();
			List<Color> cBuffer = new List<Color>();
			List<Vector2> uvBuffer = new List<Vector2>();
			
			// Sprite ids are row-major, indexed as y * partitionSizeX + x.
			int[] rawTiles = chunk.spriteIds;
			
			Vector3 tileSize = tileMap.data.tileSize;
			int numTiles = tileMap.SpriteCollectionInst.spriteDefinitions.Length;
			
			Object[] tilePrefabs = tileMap.data.tilePrefabs;
			
			Color32 cornerColor = (useColor && tileMap.ColorChannel != null)?tileMap.ColorChannel.clearColor:Color.white;
			
			// Without colour data the corner grid cannot be indexed, so the flat cornerColor is
			// used instead.
			if (colorChunk == null || colorChunk.colors.Length == 0)
			{
				useColor = false;
			}
			
			int x, xEnd, xStep;
			int y, yEnd, yStep;
			
			// The loops test with != rather than <, so the end value is exclusive and the step may
			// be negative.
			BuilderUtil.GetLoopOrder(tileMap.data.sortMethod, tileMap.partitionSizeX, tileMap.partitionSizeY, out x, out xEnd, out xStep, out y, out yEnd, out yStep);
			
			float offsetX = 0, offsetY = 0;
			tileMap.data.GetTileOffset(out offsetX, out offsetY);
			
			List<int>[] buffers = new List<int>[tileMap.SpriteCollectionInst.materials.Length];
			for (int i = 0; i < buffers.Length; ++i)
			{
				buffers[i] = new List<int>();
			}
			
			// Colours sit at tile corners, so each row has one extra entry. With partitionSizeX
			// 32, tile (x2, y2) reads indices y2*33+x2, y2*33+x2+1, (y2+1)*33+x2 and
			// (y2+1)*33+x2+1.
			int colorSizeX = tileMap.partitionSizeX + 1;
			
			for (int y2 = y; y2 != yEnd; y2 += yStep)
			{
				// Parity is taken on the absolute row baseY + y2. For example, baseY 32 and y2 1
				// give row 33, which is odd, so that row shifts by offsetX tiles.
				float finalOffsetX = ((baseY + y2) & 1) * offsetX;
			
				for (int x2 = x; x2 != xEnd; x2 += xStep)
				{
					int spriteId = rawTiles[y2 * tileMap.partitionSizeX + x2];
					Vector3 basePosition = new Vector3(tileSize.x * (x2 + finalOffsetX), tileSize.y * y2, 0);
			
					// Negative ids, such as empty cells, and ids beyond the collection produce no
					// geometry.
					if (spriteId < 0 || spriteId >= numTiles)
						continue;
			
					if (skipPrefabs == true && tilePrefabs[spriteId] != null)
					{
						continue;
					}
						
			
					tk2dSpriteDefinition def = tileMap.SpriteCollectionInst.spriteDefinitions[spriteId];
			
					// def.indices are local to the sprite, so they are offset by the vertex count
					// recorded before this sprite's vertices were added.
					int currVertCount = vBuffer.Count;
			
					// Unoptimized build
					for (int v = 0; v < def.positions.Length; ++v)
					{
						// Update color
						if (useColor)
						{
							Color c0 = colorChunk.colors[y2 * colorSizeX + x2];
							Color c1 = colorChunk.colors[y2 * colorSizeX + x2 + 1];
							Color c2 = colorChunk.colors[(y2 + 1) * colorSizeX + x2];
							Color c3 = colorChunk.colors[(y2 + 1) * colorSizeX + (x2 + 1)];
									
							// Intentionally lose the w here
							Vector3 localPosition = def.positions[v] - def.untrimmedBoundsData[0];
							Vector3 tilePosition = (localPosition + tileMap.data.tileSize * 0.5f);
									
							// p and q give the vertex's clamped 0..1 position across the tile. The
							// colour is blended bilinearly: c0 to c1 along the bottom edge, c2 to
							// c3 along the top, then between the two by q. For example, p 0.5 and
							// q 0 give the average of c0 and c1.
							float p = Mathf.Clamp01(tilePosition.x / tileMap.data.tileSize.x);
							float q = Mathf.Clamp01(tilePosition.y / tileMap.data.tileSize.y);
									
							Color finalColor = Color.Lerp(Color.Lerp(c0, c1, p), Color.Lerp(c2, c3, p), q);
							cBuffer.Add(finalColor);
						}
						else
						{
							cBuffer.Add(cornerColor);
						}
						
			
						// Final build
						vBuffer.Add(basePosition + def.positions[v]);
						uvBuffer.Add(def.uvs[v]);
					}
			
					List<int> currentBuffer = buffers[def.materialId];
			
					for (int i = 0; i < def.indices.Length; ++i)
					{
						currentBuffer.Add(currVertCount + def.indices[i]);
					}
				}
			}

			// Create mesh data
			if (chunk.mesh == null)
			{
				// An existing mesh is reused; a new one is requested only when the chunk has none.
				chunk.mesh = tileMap.GetOrCreateMesh();
			}
			// Vertices are assigned before triangles, so the indices set later refer to vertices
			// that already exist.
			chunk.mesh.vertices = vBuffer.ToArray();
			chunk.mesh.uv = uvBuffer.ToArray();
			chunk.mesh.colors = cBuffer.ToArray();
			
			List<Material> materials = new List<Material>();
			{
				int i = 0, subMeshCount = 0;
				foreach (List<int> subMeshIndices in buffers)
				{
					// Only materials that received indices get a submesh, which keeps materials
					// and submesh numbers aligned. If materials 0, 1 and 2 exist and 1 is unused,
					// submeshes 0 and 1 get materials 0 and 2.
					if (subMeshIndices.Count > 0)
					{
						materials.Add(tileMap.SpriteCollectionInst.materials[i]);
						++subMeshCount;
					}
					++i;
				}
				if (subMeshCount > 0)
				{
					chunk.mesh.subMeshCount = subMeshCount;
					chunk.gameObject.renderer.materials = materials.ToArray();
		
					int targetSubMesh = 0;
					// The same filter runs in the same order, so targetSubMesh matches each
					// material's position in the materials array.
					foreach (List<int> subMeshIndices in buffers)
					{
						if (subMeshIndices.Count > 0)
						{
							chunk.mesh.SetTriangles(subMeshIndices.ToArray(), targetSubMesh);
							++targetSubMesh;
						}
					}
				}
			}
			
			chunk.mesh.RecalculateBounds();
			
			// Normals are computed only when render data is serialized.
			if (tileMap.serializeRenderData)
			{
				chunk.mesh.RecalculateNormals();
			}
			
			MeshFilter meshFilter = chunk.gameObject.GetComponent<MeshFilter>();
			meshFilter.sharedMesh = chunk.mesh;
		}
		
		/// <summary>
		/// Unless forceBuild is set, only chunks whose sprite or colour data is dirty are rebuilt.
		/// </summary>
		public static void Build(tk2dTileMap tileMap, bool editMode, bool forceBuild)
		{
			bool skipRegularPrefabs = !editMode;
			bool proceduralBuild = !forceBuild;
			
			int numLayers = tileMap.data.NumLayers;
			for (int layer = 0; layer < numLayers; ++layer)
			{
				Layer layerChunkData = tileMap.Layers[layer];
				if (layerChunkData.IsEmpty)
					continue;
					
				LayerInfo layerInfo = tileMap.data.Layers[layer];
				
				bool useColor = (!tileMap.ColorChannel.IsEmpty && tileMap.data.Layers[layer].useColor);
						
				for (int chunkY = 0; chunkY<layerChunkData.numRows; ++chunkY)
				{
					// baseY is the chunk's first absolute tile row. chunkY 2 with divY 32 gives
					// 64, which BuildForChunk uses for odd-row offsets.
					int baseY = chunkY * layerChunkData.divY;
					for(int chunkX = 0; chunkX<layerChunkData.numColumns; ++chunkX)
					{
						// base coordinate of chunk
						int baseX = chunkX * layerChunkData.divX;
						
						SpriteChunk currentChunk = layerChunkData.GetChunk(chunkX, chunkY);
						ColorChunk colorChunk = tileMap.ColorChannel.GetChunk(chunkX, chunkY);
						bool colorChunkUpdated = (colorChunk != null && colorChunk.Dirty);
						
						if (proceduralBuild && 
							!colorChunkUpdated &&
							!currentChunk.Dirty)
						{
							continue;
						}
						
						// The mesh is cleared before the emptiness check, so a chunk that has
						// become empty loses its old geometry.
						if (currentChunk.mesh != null) {
							currentChunk.mesh.Clear();
						}
						
						// Don't build if it only has prefabs
						if (currentChunk.IsEmpty)
							continue;
						
						// This condition reduces to editMode || !layerInfo.skipMeshGeneration.
						if (editMode || (!editMode && !layerInfo.skipMeshGeneration))
						{
							BuildForChunk(tileMap, currentChunk, colorChunk, useColor, skipRegularPrefabs, baseX, baseY);
						}

						// TouchMesh runs for any existing mesh, including ones whose generation
						// was skipped.
						if (currentChunk.mesh != null)
						{
							tileMap.TouchMesh(currentChunk.mesh);
						}
					}
				}
			}			
		}
	}
}
