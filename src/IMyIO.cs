/*
 * Contract for types that read and write themselves through binary streams and report a unique
 * number.
 */
using UnityEngine;
using System.IO;

public interface IMyIO
{
	int Read(BinaryReader reader);
	int Write(BinaryWriter writer);
	int UniqueNumber();
}
