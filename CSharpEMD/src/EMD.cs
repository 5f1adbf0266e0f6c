/*
 * Computes the Earth Mover's Distance between two weighted signatures by handing their weights and
 * a pairwise distance matrix to a native Win32EMD routine. A Signature holds FeatureAndWeight
 * entries, and each Feature is a list of string components split from a comma or semicolon
 * separated string. The caller builds both signatures, fills an n1 x n2 matrix with
 * GetFeatureDistMatrix, and then passes that matrix to GetEMD. FlowMatrix only allocates a
 * zero-filled double matrix of a given size.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;

namespace CSharpEMD 
{
	public class StartCSharpEMD
	{
		/// <summary>
		/// The native routine receives each signature's feature count, a pointer to its float
		/// weights, and a row-major n1 x n2 float distance matrix, and returns the distance as a
		/// float.
		/// </summary>
		[DllImport("Win32EMD.dll", SetLastError = true)]
		private static extern float Win32EMD(int featureNumberOfSignature1, IntPtr weightVectorOfSignature1, int featureNumberOfSignature2, IntPtr weightVectorOfSignature2, IntPtr featureDistanceMatrix);
		/// <summary>
		/// Weights are narrowed from double to float on copy. The matrix must be at least n1 x n2,
		/// or indexing throws IndexOutOfRangeException. Every list entry must be a
		/// FeatureAndWeight, or the cast throws InvalidCastException.
		/// </summary>
		public unsafe static float GetEMD(Signature signature1, Signature signature2, float[,] featureDistanceMatrix)
		{
			int featureNumberOfSignature1 = signature1.featuresAndWeights.Count;
			int featureNumberOfSignature2 = signature2.featuresAndWeights.Count;
			// An empty signature carries no weight to move, so it has no EMD.
			if (featureNumberOfSignature1 == 0 || featureNumberOfSignature2 == 0)
			{
				throw new ArgumentException("A signature holds no features.");
			}

			// Each buffer is sized to its signature, so a signature may hold any number of features.
			fixed(float *weightVectorOfSignature1 = new float[featureNumberOfSignature1])
			{
				// The nested fixed blocks pin all three arrays so the pointers stay valid; the
				// native call must stay inside them.
				fixed(float *weightVectorOfSignature2 = new float[featureNumberOfSignature2])
				{
					// Holds the flattened n1 x n2 distance matrix.
					fixed(float *tempFeatureDistanceMatrix = new float[featureNumberOfSignature1 * featureNumberOfSignature2])
					{
						for(int i= 0; i < signature1.featuresAndWeights.Count; i++)
						{
							weightVectorOfSignature1[i] = (float)((FeatureAndWeight)signature1.featuresAndWeights[i]).weight;
						}
						
						for(int i = 0; i<signature2.featuresAndWeights.Count ; i++)
						{
							weightVectorOfSignature2[i] = (float)((FeatureAndWeight)signature2.featuresAndWeights[i]).weight;
						}

						for(int i = 0; i< signature1.featuresAndWeights.Count ; i++)
						{
							for(int j = 0 ; j<signature2.featuresAndWeights.Count ; j++)
							{
								// Row-major flattening: with n2 = 3, entry [1,2] lands at index
								// 3*1+2 = 5.
								tempFeatureDistanceMatrix[signature2.featuresAndWeights.Count * i + j] = featureDistanceMatrix[i, j];
							}
						}

						// The native result is returned unchanged.
						return Win32EMD(featureNumberOfSignature1, (IntPtr)weightVectorOfSignature1, featureNumberOfSignature2, (IntPtr)weightVectorOfSignature2, (IntPtr)tempFeatureDistanceMatrix);						
					}
				}
			}			 
		}
	}

	public class FeatureAndWeight
	{
		public Feature feature;		
		public double weight;
		/// <summary>
		/// Sets the name after the Feature constructor, which first resets it to an empty string.
		/// </summary>
		public FeatureAndWeight(string feature_name, string featureStringVector, double weightToBeAdded)
		{
			this.feature = new Feature(featureStringVector);
			this.feature.name = feature_name;
			this.weight = weightToBeAdded;
		}
		public FeatureAndWeight(string featureStringVector, double weightToBeAdded)
		{
			this.feature = new Feature(featureStringVector);
			this.weight = weightToBeAdded;
		}
	}

	public class Signature
	{
		/// <summary>
		/// Holds FeatureAndWeight objects in the order they were added, and this order sets their
		/// row or column in the distance matrix.
		/// </summary>
		public System.Collections.ArrayList featuresAndWeights;
		public void AddFeatureAndWeight(string feature_name, string featureStringVector, double weight)
		{
			FeatureAndWeight feature = new FeatureAndWeight(feature_name, featureStringVector, weight);
			this.featuresAndWeights.Add(feature);
		}
		public void AddFeatureAndWeight(string featureStringVector, double weight)
		{
			FeatureAndWeight feature = new FeatureAndWeight(featureStringVector, weight);
			this.featuresAndWeights.Add(feature);
		}
		public Signature()
		{
			this.featuresAndWeights = new System.Collections.ArrayList();
		}
	}
	public class Feature
	{
		public string name;
		public System.Collections.ArrayList featureVectors;  //is a string arrayList
		/// <summary>
		/// A null featureVector throws NullReferenceException. Empty pieces are kept, so "1,,2"
		/// yields three entries with an empty middle one.
		/// </summary>
		public Feature(string featureVector)
		{
			this.name = "";
			this.featureVectors = new System.Collections.ArrayList();
			
			string delimiterChars = ",;";
			char[] delimiters = delimiterChars.ToCharArray();
			string[] words = featureVector.Split(delimiters);	//split the string into an array of strings "," or ";" separated
			for (int i = 0 ; i < words.Length ; i++) 
			{
				this.featureVectors.Add(words[i]);
			}
		}
	}
	public class FlowMatrix
	{
		public int rowCount;
		public int collumnCount;
		public double[,] matrix;
		/// <summary>
		/// A negative size makes the array allocation throw OverflowException.
		/// </summary>
		public FlowMatrix(int row , int collumn)
		{
			rowCount = row;
			collumnCount = collumn;
			matrix = new double[rowCount, collumnCount];			
		}
	}

	class MainX
		{			
			/// <summary>
			/// Fills an n1 x n2 matrix that the caller allocates. Each entry is the Euclidean
			/// distance over the first three components only, and any extra components are ignored.
			/// </summary>
			public static void GetFeatureDistMatrix(Signature signature1,Signature signature2, ref float[,] featureDistanceMatrix)
			{
				for (int i =0 ; i < signature1.featuresAndWeights.Count ; i++)
				{
					for (int j = 0 ; j < signature2.featuresAndWeights.Count ; j++)
					{
						// Each component is parsed with the invariant culture, so a decimal comma
						// cannot be used because the comma is already a delimiter. A feature with
						// fewer than three parts throws ArgumentOutOfRangeException, and an empty
						// part throws FormatException. For example, "1;2;3" against "4;6;3" gives
						// sqrt(9+16+0) = 5.
						featureDistanceMatrix[i,j] = (float)System.Math.Sqrt(System.Math.Pow(Convert.ToDouble(((FeatureAndWeight)signature1.featuresAndWeights[i]).feature.featureVectors[0], CultureInfo.InvariantCulture) - Convert.ToDouble(((FeatureAndWeight)signature2.featuresAndWeights[j]).feature.featureVectors[0], CultureInfo.InvariantCulture), 2.0)
							+ System.Math.Pow(Convert.ToDouble(((FeatureAndWeight)signature1.featuresAndWeights[i]).feature.featureVectors[1], CultureInfo.InvariantCulture) - Convert.ToDouble(((FeatureAndWeight)signature2.featuresAndWeights[j]).feature.featureVectors[1], CultureInfo.InvariantCulture), 2.0)
							+ System.Math.Pow(Convert.ToDouble(((FeatureAndWeight)signature1.featuresAndWeights[i]).feature.featureVectors[2], CultureInfo.InvariantCulture) - Convert.ToDouble(((FeatureAndWeight)signature2.featuresAndWeights[j]).feature.featureVectors[2], CultureInfo.InvariantCulture), 2.0));
					}
				}				
			}
		}
}
