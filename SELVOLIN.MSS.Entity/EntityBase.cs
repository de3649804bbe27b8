/*
 * Base class that gives every entity an integer key plus creator and updater names with
 * timestamps. CreateTime is non-nullable, while UpdateTime can stay null when no update time is
 * set.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Entity
{
    public class EntityBase
    {
        /// <summary>
        /// The protected constructor means an EntityBase can only be created through a derived
        /// class such as C001 or A004.
        /// </summary>
        protected EntityBase()
        { }

        [Display(Name = "主键"), Key]
        public int ID { get; set; }

        [Display(Name = "创建者")]
        public string Creator { get; set; }

        [Display(Name = "创建时间")]
        public DateTime CreateTime { get; set; }

        [Display(Name = "更新者")]
        public string Updater { get; set; }

        [Display(Name = "更新时间")]
        public DateTime? UpdateTime { get; set; }
    }
}
