/*
 * Turns each mesh's colors into gray levels. The length of each color's RGB part is rescaled so
 * the shortest maps to 0 and the longest to 1, and alpha is kept. Both mesh kinds take the same
 * steps, replacing the color stream with a new array stream that keeps the old converter factory,
 * and a mesh without colors is yielded unchanged. Work happens only when the returned sequence is
 * enumerated.
 */
using System.Linq;
using System.Collections.Generic;
using Toe.ContentPipeline.Containers;


namespace Toe.ContentPipeline.Algorithms
{
	public class Contrast : VisitorPlugin, IPlugin
	{
		public override IEnumerable<IPluginArgument> CommandLineArguments
		{
			get
			{
				yield return new PluginArgument("contrastcolor", ContrastSceneColors);
			}
		}

		/// <summary>
		/// The argument text is not used.
		/// </summary>
		private IScene ContrastSceneColors(string arg, IScene scene)
		{
			return Apply(scene);
		}

		public override IEnumerable<IMesh> Apply(IMesh geometry)
		{
			if(geometry is Toe.ContentPipeline.Containers.SeparateStreamsMesh)
				return ScaleSeparateStreamMesh((Toe.ContentPipeline.Containers.SeparateStreamsMesh)geometry);
			if(geometry is Toe.ContentPipeline.Containers.SingleStreamMesh)
				return ScaleSingleStreamMesh((Toe.ContentPipeline.Containers.SingleStreamMesh)geometry);
			throw new NotImplementedContentPipelineException();
		}

		private IEnumerable<IMesh> ScaleSingleStreamMesh(SingleStreamMesh geometry)
		{
			IMeshStream colorStream = geometry.GetStream(StreamKey.Color);
			if (colorStream != null)
			{
				float minValue, maxValue;
				minValue = FindRange(colorStream, out maxValue);

				Vector4[] array = colorStream.GetReader<Vector4>().Select(color => ScaleColor(color, minValue, maxValue)).ToArray();

				geometry.SetStream(StreamKey.Color, new ArrayMeshStream<Vector4>(array, colorStream.ConverterFactory));
			}
			
			yield return geometry;
		}

		/// <summary>
		/// With a range of 0.5 to 1.5, an RGB length of 1.0 gives (1.0 - 0.5) / 1.0 = 0.5 in all
		/// three channels.
		/// </summary>
		private Vector4 ScaleColor(Vector4 color, float minV, float maxV)
		{
			float len = ((new Vector3(color.X, color.Y, color.Z)).Length - minV) / (maxV - minV);
			return new Vector4(len, len, len, color.W);
		}

		private IEnumerable<IMesh> ScaleSeparateStreamMesh(SeparateStreamsMesh geometry)
		{
			IMeshStream colorStream = geometry.GetStream(StreamKey.Color);
			if(colorStream != null)
			{
				float minValue, maxValue;
				minValue = FindRange(colorStream, out maxValue);

				Vector4[] array = colorStream.GetReader<Vector4>().Select(color => ScaleColor(color, minValue, maxValue)).ToArray();

				geometry.SetStream(StreamKey.Color, new ArrayMeshStream<Vector4>(array, colorStream.ConverterFactory));
			}

			yield return geometry;
		}

		private static float FindRange(IMeshStream colorStream, out float maxValue)
		{
			// The range runs from the smallest to the largest length found.
			float minValue = float.MaxValue;
			maxValue = 0;
			foreach (Vector4 vec in colorStream.GetReader<Vector4>())
			{
				float len = (new Vector3(vec.X, vec.Y, vec.Z)).Length;

				if (minValue > len)
					minValue = len;

				if (maxValue < len)
					maxValue = len;
			}

			// Equal lengths, or an empty stream where the minimum stays at float.MaxValue, fall
			// back to 0..1 so ScaleColor never divides by zero; each gray then equals the RGB
			// length itself.
			if (minValue >= maxValue)
			{
				minValue = 0;
				maxValue = 1;
			}

			return minValue;
		}
		

	}
}
