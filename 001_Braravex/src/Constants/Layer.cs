/*
 * Wraps a Unity layer name so it converts implicitly from a string, back to the name, and to the
 * layer index.
 */
using UnityEngine;

namespace Braravex.Constants{
    public class Layer {
        private readonly string layerName;

        public Layer(string layerName){
            this.layerName = layerName;
        }

        /// <summary>
        /// Looks the index up by name on each conversion; an unknown name gives -1.
        /// </summary>
        public static implicit operator int(Layer layer){
            return LayerMask.NameToLayer( layer.layerName );
        }

        public static implicit operator string(Layer layer){
            return layer.layerName;
        }

        public static implicit operator Layer(string layerName){
            return new Layer( layerName );
        }
    }

}
