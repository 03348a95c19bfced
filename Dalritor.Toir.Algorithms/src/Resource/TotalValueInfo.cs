using System;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Resource
{
    /// <summary>
    /// состав суммарного ресурса
    /// по конкретному счетчику и вида ресурса
    /// </summary>
    public class TotalValueInfo
    {
        /// <summary>
        /// счетчик на который нужно наработать
        /// </summary>
        public ICounter Counter { get; set; }
        /// <summary>
        /// дата доступности данного ресурса
        /// </summary>
        public DateTime DateTime { get; set; }
        /// <summary>
        /// часть ресурса сНЭ
        /// </summary>
        public IResource ResourceSne { get; set; }
        /// <summary>
        /// часть ресурса ППР (хоть за первый раз, хоть за последующий тоже)
        /// </summary>
        public IResource ResourcePpr { get; set; }

        /// <summary>
        /// ресурс ППР за первый раз
        /// </summary>
        public IResource ResourceBeforeFirstRepair { get; set; }

        /// <summary>
        /// ресурс ППР между ремонтами
        /// </summary>
        public IResource ResourceBetweenRepairs { get; set; }

        /// <summary>
        /// часть ресурса Гарантия
        /// </summary>
        public IResource ResourceGuarantee { get; set; }

        /// <summary>
        /// имеется ли часть ресурса ППР - до первого ремонта
        /// если был ремонт или ППР день, то больше не будет
        /// </summary>
        public bool IsPprResourceHasBeforeFirstRepairType { get; set; }

        /// <summary>
        /// вычисленное приращение счетчика к которому привязан данный ресурс
        /// </summary>
        public IValue Increment { get; set; }

        /// <summary>
        /// итоговый сНЭ по данному счетчику с учетом вида ресурса
        /// </summary>
        public IValue TotalSne { get; set; }
        /// <summary>
        /// итоговый ППР по данному счетчику с учетом вида ресурса
        /// </summary>
        public IValue TotalPpr { get; set; }
        /// <summary>
        /// итоговая Гарантия по данному счетчику с учетом вида ресурса
        /// </summary>
        public IValue TotalGuarantee { get; set; }

        /// <summary>
        /// остаток сНЭ, не входящий в ресурс
        /// </summary>
        public IValue RemainderSne { get; set; }
        /// <summary>
        /// остаток ППР, не входящий в ресурс
        /// </summary>
        public IValue RemainderPpr { get; set; }
        /// <summary>
        /// остаток гарантии, не входящий в ресурс
        /// </summary>
        public IValue RemainderGuarantee { get; set; }

        /// <summary>
        /// текстовое описание состава
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Guarantee totals and remainders are left out of this text; the date prints in short
            // form.
            return $"{Counter}: сНЭ={TotalSne}, ППР={TotalPpr}, Ост.сНЭ={RemainderSne}, Ост.ППР={RemainderPpr} на {DateTime:d}";
        }
    }
}
