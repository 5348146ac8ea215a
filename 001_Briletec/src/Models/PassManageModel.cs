/*
 * Wraps a list of Pass objects in the single AllPasses property.
 */
using System.Collections.Generic;

namespace Briletec.Models
{
    public class PassManageModel
    {
        public List<Pass> AllPasses { get; set; }
    }
}
