/*
 * Draws each particle of a legacy ParticleEmitter as a copy of particleMesh by packing all the
 * copies into one mesh on the MeshFilter. SetupSystem sizes the buffers for the most particles the
 * emitter can have alive and writes the per-copy UVs, colors, normals, tangents and triangles.
 * Update reruns SetupSystem when the mesh or the emitter's energy or emission settings change.
 * Each frame, UpdateMeshParticles places every copy at its particle in local space, and Update
 * uploads the vertices and a padded bounding box. OnEnable creates a fresh mesh and OnDisable
 * destroys it; ExecuteInEditMode makes this run in the editor too.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(ParticleEmitter))]
[RequireComponent(typeof(ParticleAnimator))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[AddComponentMenu("Particles/Mesh Particle Renderer")]
[ExecuteInEditMode]
public class MeshParticleRenderer : MonoBehaviour
{
	private MeshFilter filt;

	private ParticleEmitter emit;

	private ParticleAnimator particleAnim;

	private Transform xForm;

	public Mesh particleMesh;

	public bool calcNormalsAndTans;

	/// <summary>
	/// verts, norms and tans hold one block per copy, and block i starts at i times the source
	/// array's length.
	/// </summary>
	private Vector3[] verts;

	private Color[] cols;

	private Vector3[] norms;

	private Vector4[] tans;

	/// <summary>
	/// Arrays read from particleMesh in SetupSystem, used as the template for every copy.
	/// </summary>
	private Vector3[] meshVerts;

	private Vector3[] meshNorms;

	private Vector4[] meshTans;

	/// <summary>
	/// worldToLocalMatrix, recomputed in Update only when the position, rotation or lossy scale
	/// changes.
	/// </summary>
	private Matrix4x4 transformMatrix;

	private Mesh previousParticleMesh;

	/// <summary>
	/// Emitter settings captured by SetupSystem; Update compares them with the live emitter to
	/// decide whether to rebuild.
	/// </summary>
	private float emitMinEnergy;

	private float emitMaxEnergy;

	private float emitMinEmission;

	private float emitMaxEmission;

	/// <summary>
	/// The MeshFilter's shared mesh, which SetupSystem rebuilds and Update writes to.
	/// </summary>
	private Mesh threadMesh;

	private Particle[] threadParts;

	private int threadNumParts;

	/// <summary>
	/// Particles drawn on the previous frame; copies beyond the current count get their vertices
	/// collapsed to the origin.
	/// </summary>
	private int prevNumParticles = 0;

	/// <summary>
	/// Copy capacity set by SetupSystem; particles beyond it are not drawn.
	/// </summary>
	private int maxParticles;

	private Bounds roughBounds = new Bounds(Vector3.zero, Vector3.one);

	/// <summary>
	/// Half the diagonal of particleMesh's bounding box, scaled by particle size to pad the bounds.
	/// </summary>
	private float meshRadius;

	/// <summary>
	/// Extra rotation in degrees, added to every particle's rotation and grown each frame; it is
	/// reset to 0 when the particle count drops.
	/// </summary>
	private float PRotate = 0f;

	/// <summary>
	/// The first positive component picks the spin axis and the per-frame increment. The default,
	/// about 0.577 on each axis, picks x, so the copies spin about Vector3.left.
	/// </summary>
	public Vector3 rotateAroundAxis = Vector3.one.normalized;

	private Vector3 previousPosition = Vector3.zero;

	private Quaternion previousRotation = Quaternion.identity;

	private Vector3 previousScale = Vector3.zero;

	private Vector3 rotationAxis = Vector3.forward;

	private void OnEnable()
	{
		xForm = transform;
		emit = GetComponent<ParticleEmitter>();
		particleAnim = GetComponent<ParticleAnimator>();
		filt = GetComponent<MeshFilter>();
		// Each enable starts from a new empty mesh rather than one left by an earlier enable.
		filt.sharedMesh = new Mesh();
		previousParticleMesh = null;
		SetupSystem();
	}

	private void OnDisable()
	{
		CleanUpMesh();
	}

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		// Rebuild when the mesh asset or the emitter's energy or emission range changes, since
		// these decide the buffer capacity.
		if (previousParticleMesh != particleMesh || emitMinEnergy != emit.minEnergy || emitMaxEnergy != emit.maxEnergy || emitMinEmission != emit.minEmission || emitMaxEmission != emit.maxEmission)
		{
			SetupSystem();
		}
		// Unity's null checks also catch destroyed objects, such as a mesh removed by CleanUpMesh.
		if (!emit || !threadMesh || !filt || !particleMesh)
		{
			return;
		}
		if (previousPosition != xForm.position || previousRotation != xForm.rotation || previousScale != xForm.lossyScale)
		{
			// Caching the matrix avoids recomputing it on frames when the object has not moved.
			previousPosition = xForm.position;
			previousRotation = xForm.rotation;
			previousScale = xForm.lossyScale;
			transformMatrix = xForm.worldToLocalMatrix;
		}
		UpdateMeshParticles();
		threadMesh.vertices = verts;
		// Normals and tangents are re-uploaded only when calcNormalsAndTans is on; otherwise the
		// mesh keeps the ones written by SetupSystem.
		if (calcNormalsAndTans)
		{
			threadMesh.normals = norms;
			threadMesh.tangents = tans;
		}
		prevNumParticles = threadNumParts;
		// Replaces the mesh bounds with the padded box from UpdateMeshParticles.
		threadMesh.bounds = roughBounds;
	}

	private void UpdateMeshParticles()
	{
		float minX = float.PositiveInfinity;
		float minY = float.PositiveInfinity;
		float minZ = float.PositiveInfinity;
		float maxX = float.NegativeInfinity;
		float maxY = float.NegativeInfinity;
		float maxZ = float.NegativeInfinity;
		Vector3 zero = Vector3.zero;
		Vector3 one = Vector3.one;
		Vector3 sourceTangent = zero;
		Vector4 tangent = Vector4.zero;
		// Particles past the capacity are ignored: 120 alive with a capacity of 100 draws 100.
		threadParts = emit.particles;
		threadNumParts = Mathf.Min(threadParts.Length, maxParticles);
		int i = 0;
		i = 0;
		for (; i < threadNumParts; i++)
		{
			Particle particle = threadParts[i];
			Vector3 position = particle.position;
			float size = particle.size;
			// Positions are moved into local space because the combined mesh is drawn with this
			// object's transform.
			Vector3 localPosition = transformMatrix.MultiplyPoint3x4(position);
			if (localPosition.x > maxX)
			{
				maxX = localPosition.x;
			}
			if (localPosition.x < minX)
			{
				minX = localPosition.x;
			}
			if (localPosition.y > maxY)
			{
				maxY = localPosition.y;
			}
			if (localPosition.y < minY)
			{
				minY = localPosition.y;
			}
			if (localPosition.z > maxZ)
			{
				maxZ = localPosition.z;
			}
			if (localPosition.z < minZ)
			{
				minZ = localPosition.z;
			}
			particle.rotation += PRotate;
			Quaternion rotation = Quaternion.AngleAxis(particle.rotation, rotationAxis);
			// Example: with size 2, rotation 0 and local position (5,0,0), mesh vertex (1,0,0)
			// lands at (7,0,0).
			Matrix4x4 particleMatrix = Matrix4x4.TRS(localPosition, rotation, new Vector3(size, size, size));
			Matrix4x4 rotationMatrix = new Matrix4x4();
			// Normals and tangents need only the rotation, without translation or scale.
			if (calcNormalsAndTans)
			{
				rotationMatrix = Matrix4x4.TRS(zero, rotation, one);
			}
			for (int j = 0; j < meshVerts.Length; j++)
			{
				verts[j + i * meshVerts.Length] = particleMatrix.MultiplyPoint3x4(meshVerts[j]);
			}
			// With zero rotation, the slot keeps whatever normals and tangents are already in it.
			if (calcNormalsAndTans && particle.rotation != 0f)
			{
				for (int k = 0; k < meshNorms.Length; k++)
				{
					norms[k + i * meshNorms.Length] = rotationMatrix.MultiplyPoint3x4(meshNorms[k]);
				}
				for (int l = 0; l < meshTans.Length; l++)
				{
					sourceTangent.x = meshTans[l].x;
					sourceTangent.y = meshTans[l].y;
					sourceTangent.z = meshTans[l].z;
					Vector3 rotatedTangent = rotationMatrix.MultiplyPoint3x4(sourceTangent);
					tangent.x = rotatedTangent.x;
					tangent.y = rotatedTangent.y;
					tangent.z = rotatedTangent.z;
					// w keeps the source tangent's handedness sign.
					tangent.w = meshTans[l].w;
					tans[l + i * meshTans.Length] = tangent;
				}
			}
		}
		// Copies left over from a larger count last frame are collapsed to the origin so they draw
		// nothing. Going from 10 to 7 particles with a 24-vertex mesh zeroes indices 168 to 239.
		if (i < prevNumParticles)
		{
			for (int m = i * meshVerts.Length; m < prevNumParticles * meshVerts.Length; m++)
			{
				verts[m] = zero;
			}
			PRotate = 0f;
		}
		// With no particles, roughBounds and PRotate keep their previous values.
		if (!(i > 0))
		{
			return;
		}
		float maxSize = emit.maxSize;
		if (particleAnim)
		{
			// Example: maxSize 1, sizeGrow 0.5 and max energy 2 give 2; with meshRadius 0.866 the
			// padding is 1.732.
			maxSize += particleAnim.sizeGrow * emitMaxEnergy;
		}
		float padding = meshRadius * maxSize;
		Vector3 min = new Vector3(minX - padding, minY - padding, minZ - padding);
		Vector3 max = new Vector3(maxX + padding, maxY + padding, maxZ + padding);
		Vector3 center = (max + min) * 0.5f;
		roughBounds = new Bounds(center, max - min);
		// Only the first positive component counts; if none is positive, PRotate stops growing and
		// rotationAxis stays as it was.
		if (rotateAroundAxis.x > 0f)
		{
			PRotate += rotateAroundAxis.x;
			rotationAxis = Vector3.left;
		}
		else if (rotateAroundAxis.y > 0f)
		{
			PRotate += rotateAroundAxis.y;
			rotationAxis = Vector3.up;
		}
		else if (rotateAroundAxis.z > 0f)
		{
			PRotate += rotateAroundAxis.z;
			rotationAxis = Vector3.forward;
		}
	}

	/// <summary>
	/// Sizes the buffers and writes the static per-copy data into the shared mesh. It must run
	/// before Update can draw, and again when particleMesh or the emitter settings change.
	/// </summary>
	private void SetupSystem()
	{
		previousParticleMesh = particleMesh;
		// With no mesh, the current one is destroyed, and Update returns early until a mesh is
		// assigned.
		if (particleMesh == null)
		{
			if (filt.sharedMesh != null)
			{
				CleanUpMesh();
			}
			return;
		}
		if (filt.sharedMesh == null)
		{
			filt.sharedMesh = new Mesh();
		}
		// Zeroing the counts keeps the collapse loop in UpdateMeshParticles inside the new,
		// possibly smaller, buffers.
		prevNumParticles = 0;
		threadNumParts = 0;
		meshVerts = particleMesh.vertices;
		meshNorms = particleMesh.normals;
		meshTans = particleMesh.tangents;
		Color[] colors = particleMesh.colors;
		Vector2[] uv = particleMesh.uv;
		int[] triangles = particleMesh.triangles;
		bool hasNormals = ((meshNorms.Length > 0) ? true : false);
		bool hasTangents = ((meshTans.Length > 0) ? true : false);
		// Keeps the combined mesh under 65000 vertices, inside Unity's 16-bit index limit. A
		// 24-vertex mesh allows floor(65000 / 24) = 2708 copies.
		int maxCopies = Mathf.FloorToInt(65000f / meshVerts.Length);
		// Capacity is lifetime times rate: maxEnergy 2 and maxEmission 50 need 100 copies.
		maxParticles = Mathf.Min(Mathf.CeilToInt(emit.maxEnergy * emit.maxEmission), maxCopies);
		// When capped, the emitter's maximum rate is lowered to fit, e.g. (2708 - 1) / 2 floors to
		// 1353, and minEmission is kept no higher.
		if (maxParticles == maxCopies)
		{
			emit.maxEmission = Mathf.Floor((maxCopies - 1) / emit.maxEnergy);
			if (emit.minEmission > emit.maxEmission)
			{
				emit.minEmission = emit.maxEmission;
			}
			if (emit.minEmission > emit.maxEmission)
			{
				emit.minEmission = emit.maxEmission;
			}
		}
		// Snapshot taken after any change above, so Update does not rebuild again next frame.
		emitMinEnergy = emit.minEnergy;
		emitMaxEnergy = emit.maxEnergy;
		emitMinEmission = emit.minEmission;
		emitMaxEmission = emit.maxEmission;
		verts = new Vector3[meshVerts.Length * maxParticles];
		Vector2[] combinedUv = new Vector2[particleMesh.uv.Length * maxParticles];
		cols = new Color[particleMesh.colors.Length * maxParticles];
		norms = new Vector3[meshNorms.Length * maxParticles];
		tans = new Vector4[meshTans.Length * maxParticles];
		int[] combinedTriangles = new int[triangles.Length * maxParticles];
		float minX = float.PositiveInfinity;
		float minY = float.PositiveInfinity;
		float minZ = float.PositiveInfinity;
		float maxX = float.NegativeInfinity;
		float maxY = float.NegativeInfinity;
		float maxZ = float.NegativeInfinity;
		for (int i = 0; i < meshVerts.Length; i++)
		{
			if (meshVerts[i].x > maxX)
			{
				maxX = meshVerts[i].x;
			}
			if (meshVerts[i].x < minX)
			{
				minX = meshVerts[i].x;
			}
			if (meshVerts[i].y > maxY)
			{
				maxY = meshVerts[i].y;
			}
			if (meshVerts[i].y < minY)
			{
				minY = meshVerts[i].y;
			}
			if (meshVerts[i].z > maxZ)
			{
				maxZ = meshVerts[i].z;
			}
			if (meshVerts[i].z < minZ)
			{
				minZ = meshVerts[i].z;
			}
		}
		// A cube spanning -0.5 to 0.5 gives a diagonal of about 1.732 and a meshRadius of 0.866.
		Vector3 diagonal = new Vector3(minX, minY, minZ) - new Vector3(maxX, maxY, maxZ);
		meshRadius = diagonal.magnitude * 0.5f;
		for (int j = 0; j < maxParticles; j++)
		{
			int vertexOffset = j * meshVerts.Length;
			Array.Copy(uv, 0, combinedUv, vertexOffset, uv.Length);
			if (hasNormals)
			{
				Array.Copy(meshNorms, 0, norms, vertexOffset, meshNorms.Length);
			}
			if (hasTangents)
			{
				Array.Copy(meshTans, 0, tans, vertexOffset, meshTans.Length);
			}
			int colorOffset = j * colors.Length;
			Array.Copy(colors, 0, cols, colorOffset, colors.Length);
			int triangleOffset = j * triangles.Length;
			for (int k = 0; k < triangles.Length; k++)
			{
				// Shifts each copy's indices into its own vertex range; in copy 2 of a 24-vertex
				// mesh, index 0 becomes 48.
				combinedTriangles[k + triangleOffset] = triangles[k] + vertexOffset;
			}
		}
		threadMesh = filt.sharedMesh;
		// Clearing first and setting triangles last keeps the index array from referring past
		// vertex arrays of a different size.
		threadMesh.Clear();
		threadMesh.vertices = verts;
		threadMesh.uv = combinedUv;
		threadMesh.colors = cols;
		threadMesh.normals = norms;
		threadMesh.tangents = tans;
		threadMesh.triangles = combinedTriangles;
	}

	private void CleanUpMesh()
	{
		// Destroys the filter's mesh and detaches it; OnEnable later assigns a new one.
		UnityEngine.Object.Destroy(filt.sharedMesh);
		filt.sharedMesh = null;
	}
}
