/*
 * Captures one reading of Unity's accelerometer, together with the gyroscope's gravity estimate,
 * as an immutable value that can be turned into JSON and back. AccelerometerSampler turns on the
 * gyroscope when it is constructed. Each GetSample call builds a sample from the current input
 * values. The sample works out raw and gravity-subtracted components, vectors and magnitudes on
 * demand from its six stored floats.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace Braravex.Engine.Input 
{
    // Immutable
    public struct AccelerometerSample 
    {
        /// <summary>
        /// Newtonsoft matches these parameter names to the JSON names X, Y, Z, gX, gY and gZ, which
        /// is how a struct with only read-only fields is rebuilt from JSON.
        /// </summary>
        [JsonConstructor]
        public AccelerometerSample(float X, float Y, float Z, float gX, float gY, float gZ) 
        {
            this.x = X;
            this.y = Y;
            this.z = Z;
            this.gyroGravityX = gX;
            this.gyroGravityY = gY;
            this.gyroGravityZ = gZ;
        }

        /// <summary>
        /// Only these private fields are serialized, under short names, and every public property
        /// is marked JsonIgnore so no value is written twice.
        /// </summary>
        [JsonProperty("X")] private readonly float x;
        [JsonProperty("Y")] private readonly float y;
        [JsonProperty("Z")] private readonly float z;
        [JsonProperty("gX")] private readonly float gyroGravityX;
        [JsonProperty("gY")] private readonly float gyroGravityY;
        [JsonProperty("gZ")] private readonly float gyroGravityZ;


        [JsonIgnore]
        public float X 
        {
            get 
            {
                return this.x;
            }
        }

        [JsonIgnore]
        public float Y 
        {
            get 
            {
                return this.y;
            }
        }

        [JsonIgnore]
        public float Z 
        {
            get 
            {
                return this.z;
            }
        }

        [JsonIgnore]
        public Vector3 Value 
        {
            get 
            {
                return new Vector3(this.X, this.Y, this.Z);
            }
        }

        [JsonIgnore]
        public float Magnitude 
        {
            get 
            {
                return this.Value.magnitude;
            }
        }

        /// <summary>
        /// Subtracts the gyroscope's gravity component from the raw reading on the same axis; for
        /// example, a raw Z of -1 with a gravity Z of -1 gives 0.
        /// </summary>
        [JsonIgnore]
        public float GravityFilteredX 
        {
            get 
            {
                return this.x - this.gyroGravityX;
            }
        }

        [JsonIgnore]
        public float GravityFilteredY 
        {
            get 
            {
                return this.y - this.gyroGravityY;
            }
        }

        [JsonIgnore]
        public float GravityFilteredZ 
        {
            get 
            {
                return this.z - this.gyroGravityZ;
            }
        }

        [JsonIgnore]
        public Vector3 GravityFilteredValue 
        {
            get 
            {
                return new Vector3(this.GravityFilteredX, this.GravityFilteredY, this.GravityFilteredZ);
            }
        }

        /// <summary>
        /// Built from the three filtered components, so a sample with raw (0,0,-1) and gravity
        /// (0,0,-1) gives 0 here but 1 from Magnitude.
        /// </summary>
        [JsonIgnore]
        public float GravityFilteredMagnitude 
        {
            get 
            {
                return this.GravityFilteredValue.magnitude;
            }
        }
        

        /// <summary>
        /// Prints only the raw components and leaves out the gravity values.
        /// </summary>
        public override string ToString ()
        {
            return string.Format ("[X={0}, Y={1}, Z={2}]", this.X, this.Y, this.Z);
        }
    }

    public class AccelerometerSampler 
    {
        public AccelerometerSampler() 
        {
            // Gyroscope data is produced only while Input.gyro is enabled, and GetSample relies on
            // it for the gravity values.
            UnityEngine.Input.gyro.enabled = true;
        }

        public virtual string Version 
        {
            get 
            {
                return "1.0.1";
            }
        }

        public virtual AccelerometerSample GetSample() 
        {
            var gravity = UnityEngine.Input.gyro.gravity;
            var acceleration = UnityEngine.Input.acceleration;
            return new AccelerometerSample(acceleration.x, acceleration.y, acceleration.z, gravity.x, gravity.y, gravity.z);
        }
    }
}
